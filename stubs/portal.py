#!/usr/bin/env python3
"""Stand-in for the hotspot's WISPr access gateway and the operator's card portal (portal.example).

PrisaTor reaches it as its HTTP proxy (http_proxy=http://127.0.0.1:PORT), so the URLs in the code
stay as written, the way a captive portal intercepts traffic. Usage: python3 stubs/portal.py PORT
Cards come from cards.txt beside this file: number;service;activation;expiration;limit;traffic;used[;free]
- any other page: "CONNECTED" when a card is logged on, else a redirect page with the WISPr XML
- POST http://gateway.example/login (UserName, Password): logs on a known card (ResponseCode 50)
- GET http://gateway.example/logoff: logs off (ResponseCode 150)
- POST http://portal.example/card_status.php (username): that card's status line, empty if unknown
- GET http://portal.example/w/cardw.php?mac=...: a free card, the same again for the same MAC, 0 when none left
- POST http://portal.example/stat.php: records a login report on the output, answers OK
"""
import os, sys, threading
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlsplit, parse_qs

GATEWAY = "http://gateway.example"
CARDS = {}
FREE = []
HANDED = {}
session = {"card": None}
lock = threading.Lock()

for line in open(os.path.join(os.path.dirname(os.path.abspath(__file__)), "cards.txt")):
    fields = line.strip().split(";")
    if len(fields) >= 7 and not line.startswith("#"):
        CARDS[fields[0]] = ";".join(fields[1:7])
        if fields[7:] == ["free"]:
            FREE.append(fields[0])


def wispr(body):
    return ('<html><head><title>Hotspot</title></head><body><!--\n<?xml version="1.0" encoding="UTF-8"?>\n'
            "<WISPAccessGatewayParam>" + body + "</WISPAccessGatewayParam>\n--></body></html>")


class Portal(BaseHTTPRequestHandler):
    def answer(self, text):
        data = text.encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "text/html; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def target(self):
        url = urlsplit(self.path)
        host = url.netloc or self.headers.get("Host", "")
        return host, url.path, parse_qs(url.query)

    def form(self):
        length = int(self.headers.get("Content-Length", 0))
        return {k: v[0] for k, v in parse_qs(self.rfile.read(length).decode("utf-8"), keep_blank_values=True).items()}

    def do_GET(self):
        host, path, query = self.target()
        with lock:
            if host == "gateway.example" and path == "/logoff":
                session["card"] = None
                return self.answer(wispr("<LogoffReply><MessageType>130</MessageType><ResponseCode>150</ResponseCode></LogoffReply>"))
            if host == "portal.example" and path == "/w/cardw.php":
                mac = query.get("mac", [""])[0]
                if mac not in HANDED and FREE:
                    HANDED[mac] = FREE.pop(0)
                return self.answer(HANDED.get(mac, "0"))
            if session["card"]:
                return self.answer("CONNECTED")
        self.answer(wispr("<Redirect><AccessProcedure>1.0</AccessProcedure><AccessLocation>1</AccessLocation>"
                          "<LocationName>Hotspot stand-in</LocationName><LoginURL>" + GATEWAY + "/login</LoginURL>"
                          "<AbortLoginURL>" + GATEWAY + "/abort</AbortLoginURL><MessageType>100</MessageType>"
                          "<ResponseCode>0</ResponseCode></Redirect>"))

    def do_POST(self):
        host, path, query = self.target()
        form = self.form()
        with lock:
            if host == "gateway.example" and path == "/login":
                card = form.get("UserName", "")
                if card in CARDS:
                    session["card"] = card
                    return self.answer(wispr("<AuthenticationReply><MessageType>120</MessageType><ResponseCode>50</ResponseCode>"
                                             "<LogoffURL>" + GATEWAY + "/logoff</LogoffURL></AuthenticationReply>"))
                return self.answer(wispr("<AuthenticationReply><MessageType>120</MessageType><ResponseCode>100</ResponseCode>"
                                         "<ReplyMessage>Invalid access code</ReplyMessage></AuthenticationReply>"))
            if host == "portal.example" and path == "/card_status.php":
                return self.answer(CARDS.get(form.get("username", ""), ""))
            if host == "portal.example" and path == "/stat.php":
                print("login report:", form, flush=True)
                return self.answer("OK")
        self.send_error(404)


if __name__ == "__main__":
    ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Portal).serve_forever()
