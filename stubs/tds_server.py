# Stands in for Microsoft SQL Server: a small TDS 7.4 server that runs the program's SQL in SQLite.
"""Usage: python3 stubs/tds_server.py [--port 1433] [--schema FILE] [--verbose] [DBFILE]

Answers what System.Data.SqlClient (Mono) sends: PRELOGIN, LOGIN7, SQL batches and RPC
sp_executesql. Without DBFILE the database lives in memory, shared by all connections. The
schema script (default src/Database/schema.sql) is loaded when the database has no tables yet,
so a DBFILE keeps its data across restarts; delete it to start afresh.
T-SQL that SQLite lacks is translated: TOP n, int IDENTITY(1,1) PRIMARY KEY, N'..' literals,
ALTER TABLE .. ADD a, b; several statements in one command run one by one. SET FMTONLY and
SET NO_BROWSETABLE are honoured (FillSchema, SqlCommandBuilder); other SET options are ignored.
Not supported: transactions (TDS message 14), stored procedures other than sp_executesql."""
import argparse, datetime, os, re, socketserver, sqlite3, struct, sys, threading, uuid

COLLATION = bytes.fromhex('0904D00034')      # Latin1_General_CI_AS
EPOCH = datetime.datetime(1900, 1, 1)
DONE, DONEPROC, DONEINPROC = 0xFD, 0xFE, 0xFF
MORE, ERROR, COUNT, ATTN = 0x01, 0x02, 0x10, 0x20
db = None
lock = threading.Lock()
verbose = False

# ---------------------------------------------------------------- T-SQL -> SQLite

def split_sql(text):
    """Statements split on ';' outside quotes; comments and the N of N'..' dropped."""
    out, cur, i, n = [], [], 0, len(text)
    while i < n:
        c = text[i]
        if c == "'":
            j = i + 1
            while j < n and (text[j] != "'" or text[j + 1:j + 2] == "'"):
                j += 2 if text[j] == "'" else 1
            cur.append(text[i:j + 1]); i = j + 1
        elif c in '"[':
            j = text.find('"' if c == '"' else ']', i + 1)
            j = n if j < 0 else j
            cur.append(text[i:j + 1]); i = j + 1
        elif text.startswith('--', i):
            j = text.find('\n', i); i = n if j < 0 else j
        elif text.startswith('/*', i):
            j = text.find('*/', i + 2); i = n if j < 0 else j + 2; cur.append(' ')
        elif c in 'Nn' and text[i + 1:i + 2] == "'" and not (i and (text[i - 1].isalnum() or text[i - 1] in '_@#')):
            i += 1
        elif c == ';':
            out.append(''.join(cur)); cur = []; i += 1
        else:
            cur.append(c); i += 1
    out.append(''.join(cur))
    return [s.strip() for s in out if s.strip()]

TOP = re.compile(r'^(\s*select\s+(?:distinct\s+)?)top\s*\(?\s*(\d+)\s*\)?\s+', re.I)
IDENTITY = re.compile(r'\bint\s+identity\s*\(\s*\d+\s*,\s*\d+\s*\)(\s+not\s+null)?\s+primary\s+key', re.I)
ALTER_ADD = re.compile(r'^(alter\s+table\s+\S+\s+)add\s+(?!column\b)(.*)$', re.I | re.S)
SET = re.compile(r'^set\s+(\w+)\b.*?\b(on|off)$', re.I | re.S)
TABLES = re.compile(r'\b(?:from|join)\s+\[?(\w+)', re.I)
SET_OFF_TAIL = re.compile(r'\s+((?:set\s+(?:fmtonly|no_browsetable)\s+off\s*;\s*)+)$', re.I)  # SchemaOnly/KeyInfo wrap

def split_commas(s):
    parts, depth, cur = [], 0, ''
    for c in s:
        depth += (c == '(') - (c == ')')
        if c == ',' and depth == 0:
            parts.append(cur); cur = ''
        else:
            cur += c
    return [p.strip() for p in parts + [cur] if p.strip()]

def translate(stmt):
    m = TOP.match(stmt)
    if m:
        stmt = m.group(1) + stmt[m.end():] + ' LIMIT ' + m.group(2)
    stmt = IDENTITY.sub('INTEGER PRIMARY KEY AUTOINCREMENT', stmt)
    m = ALTER_ADD.match(stmt)
    if m:
        return [m.group(1) + 'ADD COLUMN ' + col for col in split_commas(m.group(2))]
    return [stmt]

def table_info(table):
    """{column: (declared type, is primary key)} of one table."""
    return {r[1].lower(): ((r[2] or '').lower(), r[5] > 0) for r in db.execute('pragma table_info("%s")' % table.replace('"', ''))}

def declared_types(sql):
    """{column: declared type} of the tables the statement reads, the first-named table winning."""
    types = {}
    for t in reversed(TABLES.findall(sql)):
        types.update((c, v[0]) for c, v in table_info(t).items())
    return types

def kind(decl, values):
    if decl:
        if 'bit' in decl: return 'bit'
        if 'date' in decl or 'time' in decl: return 'datetime'
        if 'int' in decl: return 'bigint' if 'big' in decl else 'int'
        if any(k in decl for k in ('float', 'real', 'double', 'dec', 'numeric', 'money')): return 'float'
        return 'str'
    vals = [v for v in values if v is not None]
    if vals and all(isinstance(v, int) for v in vals):
        return 'int' if all(-2**31 <= v < 2**31 for v in vals) else 'bigint'
    if vals and all(isinstance(v, (int, float)) for v in vals): return 'float'
    return 'str'

# ---------------------------------------------------------------- TDS tokens

def bvarchar(s):
    b = s.encode('utf-16le'); return bytes([len(b) // 2]) + b

def usvarchar(s):
    b = s.encode('utf-16le'); return struct.pack('<H', len(b) // 2) + b

def token(tok, body):
    return bytes([tok]) + struct.pack('<H', len(body)) + body

def done(tok, status, cmd=0, count=0):
    return struct.pack('<BHHQ', tok, status, cmd, count)

def error(number, message):
    return token(0xAA, struct.pack('<iBB', number, 1, 16) + usvarchar(message[:2000]) + bvarchar('VMR')
                 + bvarchar('') + struct.pack('<i', 1))

def envchange(kind_, new, old):
    return token(0xE3, bytes([kind_]) + new + old)

def prelogin_reply():
    opts = [(0, bytes([11, 0, 0x0C, 0x38, 0, 0])), (1, b'\x02'), (2, b'\x00'), (4, b'\x00')]  # ENCRYPTION 2: none
    head, body, start = b'', b'', 5 * len(opts) + 1
    for tok, val in opts:
        head += struct.pack('>BHH', tok, start + len(body), len(val)); body += val
    return head + b'\xff' + body

TYPEINFO = {'identity': b'\x38', 'int': b'\x26\x04', 'bigint': b'\x26\x08', 'bit': b'\x68\x01', 'float': b'\x6d\x08', 'datetime': b'\x6f\x08'}

def colmetadata(cols):
    out = b'\x81' + struct.pack('<H', len(cols))
    for name, k, plp in cols:
        ti = TYPEINFO.get(k) or b'\xe7' + struct.pack('<H', 0xFFFF if plp else 8000) + COLLATION
        flags = 0x0010 if k == 'identity' else 0x0009     # identity (INT4, NOT NULL); else nullable, updatable
        out += struct.pack('<IH', 0, flags) + ti + bvarchar(name)
    return out

def browse_info(sql, cols):
    """TABNAME and COLINFO tokens (SET NO_BROWSETABLE ON: CommandBehavior.KeyInfo, SqlCommandBuilder)."""
    tables = TABLES.findall(sql)[:1]
    info = table_info(tables[0]) if tables else {}
    body = b''
    for i, (name, _, _) in enumerate(cols):
        col = info.get(name.lower())
        status = 0x04 if col is None else 0x08 if col[1] else 0    # expression / key column
        body += bytes([i + 1, 0 if col is None else 1, status])
    return (token(0xA4, b'\x01' + usvarchar(tables[0])) if tables else b'') + token(0xA5, body)

def to_datetime(v):
    if isinstance(v, str):
        v = datetime.datetime.fromisoformat(v.strip().replace('T', ' '))
    if not isinstance(v, datetime.datetime):
        v = datetime.datetime.combine(v, datetime.time())
    return v.replace(tzinfo=None)

def value(k, v, plp):
    if k == 'str':
        if v is not None:
            v = (v.decode('cp1252') if isinstance(v, bytes) else str(v)).encode('utf-16le')
        if plp:
            if v is None: return b'\xff' * 8
            return struct.pack('<Q', len(v)) + (struct.pack('<I', len(v)) + v if v else b'') + b'\0\0\0\0'
        return b'\xff\xff' if v is None else struct.pack('<H', len(v)) + v
    if k == 'identity': return struct.pack('<i', v)
    if v is None: return b'\x00'
    try:
        if k == 'int': return b'\x04' + struct.pack('<i', int(v))
        if k == 'bigint': return b'\x08' + struct.pack('<q', int(v))
        if k == 'float': return b'\x08' + struct.pack('<d', float(v))
        if k == 'bit':
            b = bool(v) if isinstance(v, (int, float)) else str(v).strip().lower() in ('1', 'true')
            return b'\x01' + bytes([b])
        d = to_datetime(v)
        days = (d.date() - EPOCH.date()).days
        ticks = round(((d.hour * 60 + d.minute) * 60 + d.second) * 300 + d.microsecond * 300 / 1e6)
        if ticks >= 25920000: days, ticks = days + 1, 0
        return b'\x08' + struct.pack('<iI', days, ticks)
    except (ValueError, TypeError, OverflowError):
        return b'\x00'   # what cannot be read as the column's type goes out as NULL

def read_param(d, p):
    """One RPC parameter value (TYPE_INFO + data) at d[p]; returns (python value, next position)."""
    t = d[p]; p += 1
    if t in (0xE7, 0xEF, 0xA7, 0xAF, 0xA5, 0xAD):       # n/var/char, var/binary
        maxlen, = struct.unpack_from('<H', d, p); p += 2
        if t not in (0xA5, 0xAD): p += 5                 # collation
        if maxlen == 0xFFFF:                             # PLP: total length, then chunks
            total, = struct.unpack_from('<Q', d, p); p += 8
            raw = None if total == 0xFFFFFFFFFFFFFFFF else b''
            while raw is not None:
                size, = struct.unpack_from('<I', d, p); p += 4
                if not size: break
                raw += d[p:p + size]; p += size
        else:
            size, = struct.unpack_from('<H', d, p); p += 2
            raw = None if size == 0xFFFF else d[p:p + size]; p += len(raw or b'')
        if raw is None or t in (0xA5, 0xAD): return raw, p
        return raw.decode('utf-16le' if t in (0xE7, 0xEF) else 'cp1252'), p
    if t in (0x26, 0x68, 0x6D, 0x6F, 0x24):             # INTN, BITN, FLTN, DATETIMN, GUID
        size = d[p + 1]; raw = d[p + 2:p + 2 + size]; p += 2 + size
        if not size: return None, p
        if t == 0x26: return int.from_bytes(raw, 'little', signed=True), p
        if t == 0x68: return int(raw[0] != 0), p
        if t == 0x6D: return struct.unpack('<f' if size == 4 else '<d', raw)[0], p
        if t == 0x24: return str(uuid.UUID(bytes_le=raw)).upper(), p
        days, ticks = struct.unpack('<iI', raw) if size == 8 else struct.unpack('<HH', raw)
        ms = round(ticks * 10 / 3) if size == 8 else ticks * 60000
        return (EPOCH + datetime.timedelta(days=days, milliseconds=ms)).isoformat(' ', 'milliseconds'), p
    if t in (0x6A, 0x6C):                                # DECIMALN, NUMERICN
        scale, size = d[p + 2], d[p + 3]; raw = d[p + 4:p + 4 + size]; p += 4 + size
        if not size: return None, p
        v = int.from_bytes(raw[1:], 'little') / 10 ** scale
        return (v if raw[0] else -v), p
    raise ValueError('parameter type 0x%02X is not supported by the stand-in' % t)

class Params(dict):
    def __missing__(self, key):              # T-SQL variable names ignore case
        for k in self:
            if k.lower() == key.lower(): return self[k]
        raise KeyError(key)

def error_number(message):
    m = message.lower()
    return 208 if 'no such table' in m else 207 if 'no such column' in m else 102 if 'syntax' in m else 50000

# ---------------------------------------------------------------- connection

class Handler(socketserver.BaseRequestHandler):
    def setup(self):
        self.size, self.fmtonly, self.browse = 4096, False, False

    def recv(self, n):
        buf = b''
        while len(buf) < n:
            chunk = self.request.recv(n - len(buf))
            if not chunk: raise EOFError
            buf += chunk
        return buf

    def read_message(self):
        typ, data = None, b''
        while True:
            t, status, length = struct.unpack('>BBH', self.recv(8)[:4])
            typ = t if typ is None else typ
            data += self.recv(length - 8)
            if status & 0x01: return typ, data

    def send(self, payload):
        step, out, n = self.size - 8, b'', 0
        for i in range(0, max(len(payload), 1), step):
            chunk, n = payload[i:i + step], n + 1
            last = i + step >= len(payload)
            out += struct.pack('>BBHHBB', 4, 1 if last else 0, len(chunk) + 8, 0, n % 256, 0) + chunk
        self.request.sendall(out)

    def handle(self):
        while True:
            try:
                typ, data = self.read_message()
            except (EOFError, OSError):
                return
            try:
                if typ == 0x12: self.send(prelogin_reply())
                elif typ == 0x10: self.send(self.login(data))
                elif typ == 0x06: self.send(done(DONE, ATTN))
                elif typ == 0x01: self.send(self.run(data[struct.unpack_from('<I', data)[0]:].decode('utf-16le'), None, False))
                elif typ == 0x03: self.send(self.rpc(data[struct.unpack_from('<I', data)[0]:]))
                else: self.send(error(50000, 'TDS message type %d is not supported by the stand-in' % typ) + done(DONE, ERROR))
            except OSError:
                return
            except Exception as e:
                self.send(error(50000, '%s: %s' % (type(e).__name__, e)) + done(DONE, ERROR))

    def login(self, data):
        self.size = max(512, min(struct.unpack_from('<I', data, 8)[0], 32767))
        ib, cch = struct.unpack_from('<HH', data, 68)
        database = data[ib:ib + 2 * cch].decode('utf-16le') or 'master'
        ack = token(0xAD, b'\x01' + bytes.fromhex('74000004') + bvarchar('Microsoft SQL Server') + bytes([11, 0, 0x0C, 0x38]))
        size = bvarchar(str(self.size))
        return (envchange(1, bvarchar(database), bvarchar('master')) + envchange(7, b'\x05' + COLLATION, b'\x00')
                + ack + envchange(4, size, size) + done(DONE, 0))

    def rpc(self, d):
        n, = struct.unpack_from('<H', d)
        if n == 0xFFFF: proc, p = struct.unpack_from('<H', d, 2)[0], 4
        else: proc, p = d[2:2 + 2 * n].decode('utf-16le').lower(), 2 + 2 * n
        p += 2                                           # option flags
        args = []
        while p < len(d) and d[p] not in (0x80, 0xFF):   # a batch flag would start another RPC
            size = d[p]; name = d[p + 1:p + 1 + 2 * size].decode('utf-16le'); p += 2 + 2 * size
            val, p = read_param(d, p)
            args.append((name, val))
        if proc not in (10, 'sp_executesql', 'sys.sp_executesql') or not args:
            return error(2812, 'Could not find stored procedure %r (the stand-in runs only sp_executesql).' % (proc,)) + done(DONEPROC, ERROR)
        return self.run(args[0][1], Params((k.lstrip('@'), v) for k, v in args[2:]), True)

    def run(self, sql, params, rpc):
        """Runs every statement; one DONE(INPROC) each, then DONEPROC for an RPC. Stops at an error."""
        if verbose: print('SQL:', sql, dict(params or {}), file=sys.stderr, flush=True)
        parts, failed = [], False
        sql = SET_OFF_TAIL.sub(r';\1', sql)
        with lock:
            try:
                for stmt in split_sql(sql):
                    for s in translate(stmt):
                        part = self.execute(s, params)
                        if part: parts.append(part)
            except (sqlite3.Error, ValueError) as e:
                msg = str(e)
                if verbose: print('ERROR:', msg, file=sys.stderr, flush=True)
                parts.append((error(error_number(msg), msg), ERROR, 0, 0)); failed = True
        out, tok = b'', DONEINPROC if rpc else DONE
        for i, (body, status, cmd, count) in enumerate(parts):
            more = MORE if rpc or i < len(parts) - 1 else 0
            out += body + done(tok, status | more, cmd, count)
        if rpc:
            return out + (b'' if failed else b'\x79' + struct.pack('<i', 0)) + done(DONEPROC, ERROR if failed else 0)
        return out if parts else done(DONE, 0)

    def execute(self, s, params):
        m = SET.match(s)
        if m:                                            # SET options are accepted; FMTONLY is honoured
            if m.group(1).lower() == 'fmtonly': self.fmtonly = m.group(2).lower() == 'on'
            if m.group(1).lower() == 'no_browsetable': self.browse = m.group(2).lower() == 'on'
            return None
        cur = db.execute(s, params or ())
        if cur.description is None:
            cmd = {'insert': 0xC3, 'delete': 0xC4, 'update': 0xC5}.get(s.split(None, 1)[0].lower())
            return (b'', COUNT, cmd, max(cur.rowcount, 0)) if cmd else (b'', 0, 0, 0)
        rows = [] if self.fmtonly else cur.fetchall()
        names = [c[0] for c in cur.description]
        decl = declared_types(s)
        tables = TABLES.findall(s)[:1]                   # its INTEGER PRIMARY KEY is the identity column
        keys = {c for c, (t, pk) in table_info(tables[0]).items() if pk and t == 'integer'} if tables else set()
        cols = []
        for i, name in enumerate(names):
            k = 'identity' if name.lower() in keys else kind(decl.get(name.lower()), [r[i] for r in rows])
            plp = k == 'str' and any(v is not None and len(str(v)) > 4000 for v in (r[i] for r in rows))
            cols.append((name, k, plp))
        body = colmetadata(cols) + (browse_info(s, cols) if self.browse else b'') + b''.join(
            b'\xd1' + b''.join(value(k, v, plp) for (_, k, plp), v in zip(cols, r)) for r in rows)
        return body, COUNT, 0xC1, len(rows)

def main():
    global db, verbose
    here = os.path.dirname(os.path.abspath(__file__))
    ap = argparse.ArgumentParser(description='SQL Server stand-in (TDS -> SQLite)')
    ap.add_argument('database', nargs='?', help='SQLite database file (default: shared, in memory)')
    ap.add_argument('--port', type=int, default=1433)
    ap.add_argument('--schema', default=os.path.join(here, '..', 'src', 'Database', 'schema.sql'))
    ap.add_argument('--verbose', action='store_true', help='print every command to stderr')
    a = ap.parse_args()
    verbose = a.verbose
    db = sqlite3.connect(a.database or ':memory:', check_same_thread=False, isolation_level=None)
    if not db.execute("select count(*) from sqlite_master where type='table'").fetchone()[0]:
        with open(a.schema, encoding='utf-8-sig') as f:
            for stmt in split_sql(f.read()):
                for s in translate(stmt): db.execute(s)
    socketserver.ThreadingTCPServer.allow_reuse_address = True
    server = socketserver.ThreadingTCPServer(('127.0.0.1', a.port), Handler)
    server.daemon_threads = True
    print('tds_server: SQL Server stand-in on 127.0.0.1:%d, database %s' % (a.port, a.database or 'in memory'), flush=True)
    server.serve_forever()

if __name__ == '__main__':
    main()
