#!/usr/bin/env python3
"""Stands in for the back office that veltaren (015) calls over HTTP, on 127.0.0.1.

Serves, from the data it holds (a JSON file given at start), the item and attribute requests of
the BLD/WX/XWZX dialect (/PrintPriceTagService.svc/...), the XLS dialect (paged) and the flag calls;
records what the 1880 scale endpoint (POST .../erp/sync) receives. Test routes: POST /_test/edit
(change an item, raise the branch flag), GET /_test/sync (what 1880 received), GET /_test/log.

usage: backoffice.py DATA.json PORTFILE   (binds a free port, writes it to PORTFILE)
data: {"branches": {"01": [item, ...]}, "classes": [...], "suppliers": [...],
       "sheets": {"S001": ["item_no", ...]}, "merchant": "m1"}
"""
import json, sys, threading, time, urllib.parse
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from xml.sax.saxutils import escape

DATA = json.load(open(sys.argv[1], encoding="utf-8"))
STATE = {"flags": {}, "sync": [], "log": [], "changed": {}}
LOCK = threading.Lock()
NOBRANCH = "根据机构编码查询机构不能为空"


def xml(root, row, rows):
    out = ['<?xml version="1.0" encoding="utf-8"?>', "<%s>" % root]
    for r in rows:
        out.append("<%s>%s</%s>" % (row, "".join("<%s>%s</%s>" % (k, escape(str(v)), k) for k, v in r.items() if v is not None and v != ""), row))
    out.append("</%s>" % root)
    return "\n".join(out)


def params(path):
    """Query (?a=b&c=d) and WCF path segments (/a=b/c=d) as one case-insensitive dict."""
    u = urllib.parse.urlsplit(path)
    p = {k.lower(): v for k, v in urllib.parse.parse_qsl(u.query, keep_blank_values=True)}
    for seg in urllib.parse.unquote(u.path).split("/"):
        if "=" in seg:
            k, v = seg.split("=", 1)
            p[k.lower()] = v
    return {k: ("" if v == '""' else v.strip('"')) for k, v in p.items()}


def items(p):
    branch = p.get("branchid", "")
    rows = DATA["branches"].get(branch, [])
    cls, sup, code, kind = p.get("itemclsid", ""), p.get("supplierid", ""), p.get("barcode", ""), p.get("type", "").lower()
    if kind == "sheetno":
        keep = DATA.get("sheets", {}).get(code or p.get("sheetno", ""), [])
        rows = [r for r in rows if r["item_no"] in keep]
    elif kind == "addtrans":
        since = float(code or p.get("timestamp", "0") or 0)
        rows = [r for r in rows if STATE["changed"].get((branch, r["item_no"]), 0) > since]
    elif code:
        rows = [r for r in rows if code in (r.get("item_subno"), r.get("item_no")) or code in r.get("item_name", "")]
    if cls:
        rows = [r for r in rows if r.get("item_clsno", "").startswith(cls)]
    if sup:
        rows = [r for r in rows if r.get("sup_no") == sup]
    if "page" in p:
        n, size = int(p["page"]), int(p.get("rows", "500"))
        rows = rows[(n - 1) * size: n * size]
    return rows


class H(BaseHTTPRequestHandler):
    def log_message(self, *a):
        pass

    def reply(self, text, ctype="text/xml; charset=utf-8", code=200):
        b = text.encode("utf-8")
        self.send_response(code)
        self.send_header("Content-Type", ctype)
        self.send_header("Content-Length", str(len(b)))
        self.end_headers()
        self.wfile.write(b)

    def do_GET(self):
        path, p, low = self.path, params(self.path), self.path.lower()
        with LOCK:
            STATE["log"].append(path)
        if low.startswith("/_test/sync"):
            return self.reply(json.dumps(STATE["sync"], ensure_ascii=False), "application/json")
        if low.startswith("/_test/log"):
            return self.reply(json.dumps(STATE["log"], ensure_ascii=False), "application/json")
        if "/xinlingshou/" in low and (p.get("merchantid") != DATA.get("merchant") or self.headers.get("shopAdminId") != p.get("merchantid")):
            return self.reply(NOBRANCH, "text/plain")
        if "iscityplatform" in low:
            return self.reply("no/", "text/plain")
        if "isexistscustid" in low:
            return self.reply("no/", "text/plain")
        if "getitemattributelist" in low:
            rows = DATA.get("classes", []) if p.get("flag", "").upper() == "C" else DATA.get("suppliers", [])
            return self.reply(xml("ItemData", "Item", rows))
        if "getfreshiteminfo" in low:
            if not p.get("branchid") and "/xinlingshou/" in low:
                return self.reply(NOBRANCH, "text/plain")
            return self.reply(xml("ArrayOfSendScaleEntity", "SendScaleEntity", items(p)))
        if "getllbalancedate" in low:
            f = STATE["flags"].get(p.get("branchno", ""))
            flag, inter = (f["flag"], int(time.time() - f["at"])) if f else ("", 0)
            return self.reply("<ls_TransferFlag>%s</ls_TransferFlag><ll_lastinter>%d</ll_lastinter><ll_lastinter1>%d</ll_lastinter1>" % (flag, inter, inter), "text/plain")
        if "execsql" in low:
            b, flag = p.get("branchno", ""), p.get("transferflag", "")
            with LOCK:
                if p.get("flag") == "0" or b not in STATE["flags"]:
                    STATE["flags"][b] = {"flag": "0", "at": time.time()}
                else:
                    STATE["flags"][b]["at"] = time.time()
                    if flag != "":
                        STATE["flags"][b]["flag"] = flag
            return self.reply("ok/", "text/plain")
        self.reply("not found", "text/plain", 404)

    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length", "0") or 0)).decode("utf-8")
        low = self.path.lower()
        if low.endswith("/erp/sync"):
            sent = json.loads(body)
            bad = [i["plu_code"] for i in sent if not i.get("plu_code") or int(i.get("price", 0)) < 0]
            with LOCK:
                STATE["sync"].append(sent)
            if bad:
                return self.reply(json.dumps({"status": 1, "message": "无效商品:" + ",".join(bad)}, ensure_ascii=False), "application/json")
            return self.reply(json.dumps({"status": 0, "message": "同步%d个商品" % len(sent)}, ensure_ascii=False), "application/json")
        if low.startswith("/_test/edit"):
            p, change = params(self.path), json.loads(body)
            b = p.get("branchid", "")
            with LOCK:
                for r in DATA["branches"].setdefault(b, []):
                    if r["item_no"] == change["item_no"]:
                        r.update(change)
                        break
                else:
                    DATA["branches"][b].append(change)
                STATE["changed"][(b, change["item_no"])] = time.time()
                STATE["flags"].setdefault(b, {"at": time.time()})["flag"] = "1"
            return self.reply("ok/", "text/plain")
        self.reply("not found", "text/plain", 404)


srv = ThreadingHTTPServer(("127.0.0.1", 0), H)
with open(sys.argv[2], "w") as f:
    f.write(str(srv.server_address[1]))
srv.serve_forever()
