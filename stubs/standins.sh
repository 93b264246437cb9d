#!/bin/bash
# Starts the stand-ins for what this machine lacks, runs the given command, then stops them:
# an X display (Xvfb + openbox) unless DISPLAY is set, SQL Server (tds_server.py), the VMR web
# service (vmr_service.py) and an SMTP server (Python's smtpd). Mail from the MAPI and VMRMAPI
# stand-ins, and the SMTP server's log, go to $MAPI_OUTBOX (default ./outbox).
here="$(cd "$(dirname "$0")" && pwd)"
export MAPI_OUTBOX="${MAPI_OUTBOX:-$PWD/outbox}"
export MONO_IOMAP=all
mkdir -p "$MAPI_OUTBOX"
pids=()
if [ -z "$DISPLAY" ]; then
    export DISPLAY=:99
    Xvfb :99 -screen 0 1280x1024x24 -nolisten tcp >/dev/null 2>&1 & pids+=($!)
    sleep 1
    openbox >/dev/null 2>&1 & pids+=($!)
fi
python3 "$here/tds_server.py" >"$MAPI_OUTBOX/tds.log" 2>&1 & pids+=($!)
python3 "$here/vmr_service.py" >"$MAPI_OUTBOX/vmr_service.log" 2>&1 & pids+=($!)
python3 -W ignore -u -m smtpd -n -c DebuggingServer 127.0.0.1:25 >"$MAPI_OUTBOX/smtp.log" 2>&1 & pids+=($!)
for port in 1433 8081 25; do
    for i in $(seq 50); do (exec 3<>/dev/tcp/127.0.0.1/$port) 2>/dev/null && break; sleep 0.2; done
done
"$@"
rc=$?
kill "${pids[@]}" 2>/dev/null
wait 2>/dev/null
exit $rc
