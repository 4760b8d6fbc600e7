#!/usr/bin/env python3
"""Stand-in for the e-PMSI web platform and its info service (the real ones cannot be had here).

Listens on 127.0.0.1 and does the platform's part with no canned answers:
  POST .../Barre.txt            address test: the request is accepted
  POST .../transmitPmsi         initial checks of a transmission (multipart fields)
  POST .../transmitFilesPmsi    one archive part (same fields plus the TEST_Epmsi file part)
  POST .../epmsi.svc/...        data of the relay server's BasketTransmitter (url-encoded or multipart)
  GET  .../getInfo.php?G=&S=&C=&A=[&P=]   published versions, from versions.txt beside this file
A field that is missing or empty gives {"success":false,...} naming it; any non-empty user and
password sign in. Every received file is stored with its size and SHA-256 under a folder of its own.

usage: epmsi_standin.py PORT STORE_FOLDER [CERT.pem KEY.pem]   (HTTPS when a certificate is given)
"""
import email.parser, email.policy, hashlib, http.server, json, os, ssl, sys, urllib.parse

FIELDS = ["user", "password", "annee", "periode", "geo", "type_geo", "champ",
          "Application_Cible", "Application_Generatrice"]
HERE = os.path.dirname(os.path.abspath(__file__))


def parse_form(content_type, body):
    """(fields, files) of a url-encoded or multipart body; files are (field, name, bytes)."""
    if not content_type.startswith("multipart/"):
        return {k: v[0] for k, v in urllib.parse.parse_qs(body.decode("latin-1")).items()}, []
    message = email.parser.BytesParser(policy=email.policy.HTTP).parsebytes(
        b"Content-Type: " + content_type.encode() + b"\r\n\r\n" + body)
    fields, files = {}, []
    for part in message.iter_parts():
        name = part.get_param("name", header="content-disposition")
        data = part.get_payload(decode=True) or b""
        if part.get_filename() is not None:
            files.append((name, part.get_filename(), data))
        else:
            fields[name] = data.decode("utf-8", "replace")
    return fields, files


def missing(fields, names):
    return [n for n in names if not fields.get(n, "").strip()]


def store(folder, files):
    """Writes each file under folder and returns one line per file: name, size, hash."""
    os.makedirs(folder, exist_ok=True)
    lines = []
    for _, name, data in files:
        safe = os.path.basename(name) or "sans_nom"
        with open(os.path.join(folder, safe), "wb") as f:
            f.write(data)
        line = "%s (%d octets, sha256 %s)" % (safe, len(data), hashlib.sha256(data).hexdigest())
        with open(os.path.join(folder, "received.txt"), "a") as f:
            f.write(line + "\n")
        lines.append(line)
    return lines


class Handler(http.server.BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def answer(self, text, ctype="text/plain; charset=utf-8"):
        data = text.encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", ctype)
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def answer_json(self, success, messages):
        self.answer(json.dumps({"success": success, "messages": messages}, ensure_ascii=False),
                    "application/json; charset=utf-8")

    def do_GET(self):
        url = urllib.parse.urlparse(self.path)
        if not url.path.endswith("getInfo.php"):
            self.send_error(404)
            return
        query = {k: v[0] for k, v in urllib.parse.parse_qs(url.query).items()}
        out = []
        with open(os.path.join(HERE, "versions.txt")) as f:
            for line in f:
                cols = line.rstrip("\n").split("|")
                if len(cols) < 7 or line.startswith("#"):
                    continue
                g, s, c, a, p, version, signature = cols[:7]
                if all(query.get(k, "").lower() == v.lower() for k, v in (("G", g), ("S", s), ("C", c), ("A", a))) \
                        and (not p or query.get("P", "") == p):
                    out.append("<versionpub>%s</versionpub>" % version)
                    if signature:
                        out.append("<signature>%s</signature>" % signature)
        self.answer("\n".join(out) + "\n")

    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        path = urllib.parse.urlparse(self.path).path
        if path.endswith("/Barre.txt"):
            self.answer("OK")
            return
        fields, files = parse_form(self.headers.get("Content-Type", ""), body)
        if "/epmsi.svc/" in path:
            absent = missing(fields, ["user", "password"])
            if absent:
                self.answer("ERREUR champ manquant : " + ", ".join(absent))
            else:
                lines = store(os.path.join(STORE, "svc_" + fields["user"]), files)
                self.answer("\r\n".join(["OK " + path.rsplit("/", 1)[1]] + ["%s=%s" % (k, v) for k, v in sorted(fields.items()) if k != "password"] + lines))
            return
        if path.endswith("/transmitPmsi") or path.endswith("/transmitFilesPmsi"):
            parts = path.endswith("/transmitFilesPmsi")
            absent = missing(fields, FIELDS + (["TEST_Epmsi"] if parts else []))
            if parts and not files:
                absent.append("fichier TEST_Epmsi")
            if absent:
                self.answer_json(False, ["Champ manquant ou vide : " + n for n in absent])
                return
            if not parts:
                self.answer_json(True, ["Contrôles initiaux acceptés pour %s %s %s/%s" % (
                    fields["geo"], fields["Application_Generatrice"], fields["periode"], fields["annee"])])
                return
            folder = os.path.join(STORE, "%s.%s.%s.%s" % (fields["geo"], fields["Application_Generatrice"], fields["annee"], fields["periode"]))
            self.answer_json(True, ["Reçu " + line for line in store(folder, files)])
            return
        self.send_error(404)


if __name__ == "__main__":
    port, STORE = int(sys.argv[1]), sys.argv[2]
    os.makedirs(STORE, exist_ok=True)
    server = http.server.ThreadingHTTPServer(("127.0.0.1", port), Handler)
    if len(sys.argv) > 4:
        context = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
        context.load_cert_chain(sys.argv[3], sys.argv[4])
        server.socket = context.wrap_socket(server.socket, server_side=True)
    print("e-PMSI stand-in on %s://127.0.0.1:%d/, storing in %s" % ("https" if len(sys.argv) > 4 else "http", port, STORE), flush=True)
    server.serve_forever()
