#!/usr/bin/env python3
# Stand-in for the update CGI host that Installer1 and WebAccess name (reached through http_proxy).
# Answers <product>_accessUpdate.cgi with the newest version (version.txt) and the install date it
# first recorded for the PC and user (installdates.txt); logs every request to requests.log.
# Usage: server.py PORT   (data folder: $GTASKSYNC_UPDATE_DATA or ~/.local/share/gTaskSync-standin/update-server)
import os, sys, datetime
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import urlsplit, parse_qs

DATA = os.environ.get("GTASKSYNC_UPDATE_DATA") or os.path.join(os.environ.get("XDG_DATA_HOME") or os.path.expanduser("~/.local/share"), "gTaskSync-standin", "update-server")


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlsplit(self.path)
        query = {k: v[0] for k, v in parse_qs(url.query).items()}
        os.makedirs(DATA, exist_ok=True)
        with open(os.path.join(DATA, "requests.log"), "a") as log:
            log.write("%s %s\n" % (datetime.datetime.now().strftime("%Y-%m-%d %H:%M:%S"), self.path))
        body = ""
        if url.path.endswith("_accessUpdate.cgi"):
            version_file = os.path.join(DATA, "version.txt")
            if not os.path.exists(version_file):
                with open(version_file, "w") as f:
                    f.write("3.0.0.0\n")
            with open(version_file) as f:
                version = f.read().strip()
            pc = "%s\\%s" % (query.get("PCName", ""), query.get("UserName", ""))
            dates_file = os.path.join(DATA, "installdates.txt")
            dates = {}
            if os.path.exists(dates_file):
                with open(dates_file) as f:
                    dates = dict(line.rstrip("\n").split("\t", 1) for line in f if "\t" in line)
            if pc not in dates:
                dates[pc] = query.get("InstallDate") or datetime.date.today().strftime("%Y%m%d")
                with open(dates_file, "a") as f:
                    f.write("%s\t%s\n" % (pc, dates[pc]))
            body = "%s\n%s\n" % (version, dates[pc])
        data = body.encode()
        self.send_response(200)
        self.send_header("Content-Type", "text/plain")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def log_message(self, *args):
        pass


HTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
