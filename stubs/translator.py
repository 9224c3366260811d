#!/usr/bin/env python3
"""Stand-in for the online translators (Google's AJAX translate API and Microsoft Translator v2), which can't be
reached from here. An HTTP proxy on 127.0.0.1 that answers the two translate requests the program sends, translating
word by word with glossary.tsv; unknown words and <br> separators stay as they are.

    python3 stubs/translator.py COMMAND [ARGS...]

starts the stand-in on a free port, runs COMMAND with http_proxy pointing at it and exits with COMMAND's exit code."""
import html, http.server, json, os, re, subprocess, sys, threading
from urllib.parse import parse_qs, urlsplit

GLOSSARY = dict(line.rstrip("\n").split("\t") for line in
                open(os.path.join(os.path.dirname(os.path.abspath(__file__)), "glossary.tsv"), encoding="utf-8"))


def translate(text):
    def word(m):
        w = m.group(0)
        ru = GLOSSARY.get(w.lower())
        if ru is None:
            return w
        return ru[0].upper() + ru[1:] if w[0].isupper() else ru
    return "".join(part if part.lower() == "<br>" else re.sub(r"[A-Za-z]+", word, part)
                   for part in re.split(r"(<br>)", text, flags=re.I))


class Handler(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlsplit(self.path)
        query = parse_qs(url.query)
        if url.hostname == "api.microsofttranslator.com" and url.path.endswith("/Translate"):
            body = ('<string xmlns="http://schemas.microsoft.com/2003/10/Serialization/">'
                    + html.escape(translate(query.get("text", [""])[0]), quote=False) + "</string>")
            kind = "application/xml"
        elif url.hostname == "ajax.googleapis.com" and url.path.endswith("/translate"):
            body = json.dumps({"responseData": {"translatedText": translate(query.get("q", [""])[0])},
                               "responseDetails": None, "responseStatus": 200})
            kind = "application/json"
        else:
            self.send_error(404)
            return
        data = body.encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", kind + "; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def log_message(self, *args):
        pass


if __name__ == "__main__":
    server = http.server.ThreadingHTTPServer(("127.0.0.1", 0), Handler)
    threading.Thread(target=server.serve_forever, daemon=True).start()
    env = dict(os.environ, http_proxy="http://127.0.0.1:%d" % server.server_port)
    sys.exit(subprocess.call(sys.argv[1:], env=env))
