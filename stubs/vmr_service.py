# Stand-in for the VMR web service (Service1.asmx, SOAP 1.1): RegisterNewApplication returns 1, 2, 3, ... from each start.
import argparse
import re
import threading
from xml.sax.saxutils import escape
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

NS = "http://tempuri.org/"
ENVELOPE = ('<?xml version="1.0" encoding="utf-8"?>'
            '<soap:Envelope xmlns:soap="http://schemas.xmlsoap.org/soap/envelope/">'
            '<soap:Body>{}</soap:Body></soap:Envelope>')
counter = 0
lock = threading.Lock()


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def do_POST(self):
        global counter
        request = self.rfile.read(int(self.headers.get("Content-Length", 0))).decode("utf-8", "replace")
        action = self.headers.get("SOAPAction", "").strip('"')
        if action.endswith("RegisterNewApplication") or re.search(r"<(\w+:)?RegisterNewApplication\b", request):
            with lock:
                counter += 1
                number = counter
            self.log_message("RegisterNewApplication -> %d", number)
            self.reply(200, '<RegisterNewApplicationResponse xmlns="{}"><RegisterNewApplicationResult>{}'
                            '</RegisterNewApplicationResult></RegisterNewApplicationResponse>'.format(NS, number))
        else:
            self.reply(500, '<soap:Fault><faultcode>soap:Client</faultcode>'
                            '<faultstring>Unknown operation {}</faultstring></soap:Fault>'.format(escape(action)))

    def reply(self, status, body):
        data = ENVELOPE.format(body).encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", "text/xml; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


if __name__ == "__main__":
    parser = argparse.ArgumentParser(description=__doc__)
    parser.add_argument("--port", type=int, default=8081)
    ThreadingHTTPServer(("127.0.0.1", parser.parse_args().port), Handler).serve_forever()
