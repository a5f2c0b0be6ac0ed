#!/usr/bin/env python3
"""Stand-in for the upstream SOAP service that src/UmgSvc/IUmgMsgWs.cs describes: the real one sends
each SMS on to other machines and is not rebuilt here. It answers the two operations the site calls:
- EncryptText: the text's UTF-8 bytes in Base64. This is no real encryption.
- SendMessageChargeTo: appends the message (one JSON line) to RECORD_FILE and answers 0;
  an empty destination or message is refused with 9.
usage: umg_soap_server.py PORT RECORD_FILE   (listens on 127.0.0.1)
"""
import base64
import json
import sys
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from xml.sax.saxutils import escape

SOAP = "{http://schemas.xmlsoap.org/soap/envelope/}"
NS = "urn:UmgMsgWsIntf-IUmgMsgWs"


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        request = ET.fromstring(self.rfile.read(int(self.headers["Content-Length"])))
        call = request.find(SOAP + "Body")[0]
        operation = call.tag.split("}")[-1]
        args = {member.tag.split("}")[-1]: member.text or "" for member in call}

        if operation == "EncryptText":
            members = [("return", base64.b64encode(args["sText"].encode()).decode())]
        elif operation == "SendMessageChargeTo":
            accepted = bool(args["sDestination"].strip() and args["sMessage"].strip())
            if accepted:
                with open(sys.argv[2], "a", encoding="utf-8") as record:
                    record.write(json.dumps({"destination": args["sDestination"], "chargeTo": args["sChargeTo"],
                                             "options": args["sOptions"], "originator": args["sOrig"],
                                             "username": args["sUsername"], "message": args["sMessage"]}) + "\n")
            members = [(name, args[name]) for name in ("sUsername", "sPassword", "sDestination")]
            members.append(("return", 0 if accepted else 9))
        else:
            self.send_error(501, "operation not offered by the stand-in: " + operation)
            return

        body = "".join("<%s>%s</%s>" % (name, escape(str(value)), name) for name, value in members)
        answer = ('<s:Envelope xmlns:s="http://schemas.xmlsoap.org/soap/envelope/"><s:Body>'
                  '<%sResponse xmlns="%s">%s</%sResponse></s:Body></s:Envelope>' % (operation, NS, body, operation))
        data = answer.encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "text/xml; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
