# Stand-in for the central cloud service, NOT the real service: a small loopback HTTP server for
# development and tests. It answers the routes the program's jobs call, computed from the request,
# from seed.json and from what earlier calls stored.
#
# This file holds the plumbing: HTTP handling, the route registry, the bearer-token check, and the
# seed and state. Route areas live in routes_*.py beside it; each is imported at start-up and
# registers its handlers with @route(verb, path). A new area is a new routes_*.py file.
#
# Env: CLOUD_PORT (default 5080), CLOUD_HOST (default 127.0.0.1), CLOUD_SEED (default seed.json
# beside this file), CLOUD_DATA (folder; when set the state is kept in CLOUD_DATA/state.json).
import base64
import copy
import datetime
import glob
import hashlib
import hmac
import importlib
import json
import os
import re
import secrets
import sys
import threading
import urllib.parse
from contextlib import contextmanager
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

HERE = os.path.dirname(os.path.abspath(__file__))
DENIED = "Authorization has been denied for this request."
TOKEN_HOURS = 24
TOKEN_SECRET = os.environ.get("CLOUD_TOKEN_SECRET", "cloud-stand-in").encode("utf-8")

# ---------------------------------------------------------------- route registry
ROUTES = {}     # (VERB, lower-case path) -> (handler, needs_auth)
PREFIXES = []   # (VERB, lower-case prefix, handler, needs_auth) for paths ending in '/*'


def norm_path(path):
    """'//api/Setup/GetStartTime?x=1' -> 'api/setup/getstarttime'."""
    path = path.split("?", 1)[0]
    return re.sub("/+", "/", urllib.parse.unquote(path)).strip("/").lower()


def route(verb, path, auth=True):
    """Decorator: registers handler(req) for VERB and path (case-insensitive).
    A path ending in '/*' matches every path under it (req.rest holds the remainder)."""
    def deco(fn):
        if path.endswith("/*"):
            PREFIXES.append((verb.upper(), norm_path(path[:-2]) + "/", fn, auth))
        else:
            key = (verb.upper(), norm_path(path))
            if key in ROUTES:
                raise RuntimeError("route registered twice: %s %s" % key)
            ROUTES[key] = (fn, auth)
        return fn
    return deco


class Reply:
    """A non-JSON or non-200 answer. Handlers may also return any JSON-able object (200)."""
    def __init__(self, status, body=b"", ctype="application/json; charset=utf-8", headers=None):
        if not isinstance(body, (bytes, bytearray)):
            body = json.dumps(body, ensure_ascii=False).encode("utf-8")
        self.status, self.body, self.ctype, self.headers = status, bytes(body), ctype, headers or {}


class BadRequest(Exception):
    """Raise from a handler to answer 400 with {"Message": text}."""


# ---------------------------------------------------------------- time helpers
def now():
    return datetime.datetime.now().replace(microsecond=0)


def iso(dt):
    """Local time without offset, as Json.NET reads it into a DateTime of unspecified kind."""
    return dt.strftime("%Y-%m-%dT%H:%M:%S") if dt else None


def parse_time(text):
    text = (text or "").strip().replace("T", " ").split(".")[0]
    for fmt in ("%Y-%m-%d %H:%M:%S", "%Y-%m-%d", "%Y%m%d"):
        try:
            return datetime.datetime.strptime(text, fmt)
        except ValueError:
            pass
    return None


# ---------------------------------------------------------------- seed and state
def load_json(path):
    with open(path, encoding="utf-8") as f:
        return json.load(f)


SEED = load_json(os.environ.get("CLOUD_SEED") or os.path.join(HERE, "seed.json"))
DATA_DIR = os.environ.get("CLOUD_DATA") or ""
STATE_FILE = os.path.join(DATA_DIR, "state.json") if DATA_DIR else ""

# Settings fields that are one-time commands: answered once, then cleared.
COMMANDS = ("UpdateRequired", "UpdateRevision", "UpdateShared", "ResetInventory",
            "RequestLogUserName", "RequestDatabaseUserName", "CleanOfflineData")


def split_settings(values):
    """Splits a settings object into (persistent values, pending commands)."""
    vals = {k: v for k, v in values.items() if k not in COMMANDS}
    cmds = {k: v for k, v in values.items() if k in COMMANDS and v}
    return vals, cmds


def initial_state():
    settings, commands = {}, {}
    for client, values in SEED.get("settings", {}).items():
        settings[client], cmds = split_settings(values)
        if cmds:
            commands[client] = cmds
    return {"counters": {}, "tokens": {}, "clients": {}, "settings": settings, "commands": commands,
            "masterData": copy.deepcopy(SEED["masterData"]), "tenants": []}


class State:
    """All stored data, behind one lock; saved to CLOUD_DATA/state.json after each edit."""
    def __init__(self):
        self.lock = threading.RLock()
        self.data = initial_state()
        if STATE_FILE and os.path.exists(STATE_FILE):
            self.data.update(load_json(STATE_FILE))

    @contextmanager
    def edit(self):
        with self.lock:
            yield self.data
            self.save()

    def read(self):
        with self.lock:
            return copy.deepcopy(self.data)

    def save(self):
        if not STATE_FILE:
            return
        os.makedirs(DATA_DIR, exist_ok=True)
        tmp = STATE_FILE + ".tmp"
        with open(tmp, "w", encoding="utf-8") as f:
            json.dump(self.data, f, ensure_ascii=False, indent=1)
        os.replace(tmp, STATE_FILE)

    def reset(self):
        with self.edit() as s:
            s.clear()
            s.update(initial_state())

    def next_id(self, name):
        """Ids the service assigns (sync ids, server sale ids, load ids...), one counter per name."""
        with self.edit() as s:
            s["counters"][name] = s["counters"].get(name, 0) + 1
            return s["counters"][name]

    def add(self, name, item, limit=5000):
        """Appends to a stored list (sales, logs...), keeping the last `limit` items."""
        with self.edit() as s:
            items = s.setdefault(name, [])
            items.append(item)
            del items[:-limit]


STATE = State()


def find_user(username):
    for user in SEED.get("users", []):
        if user["userName"].lower() == (username or "").lower():
            return user
    return None


def sign_token(info):
    """A bearer token that carries its own claims and signature, so that it stays valid across restarts
    of the stand-in, as the real service's tokens do."""
    body = base64.urlsafe_b64encode(json.dumps(info, sort_keys=True).encode("utf-8")).decode("ascii").rstrip("=")
    return body + "." + hmac.new(TOKEN_SECRET, body.encode("ascii"), hashlib.sha256).hexdigest()


def read_token(token):
    body, _, signature = token.rpartition(".")
    if not body or not hmac.compare_digest(signature, hmac.new(TOKEN_SECRET, body.encode("ascii"), hashlib.sha256).hexdigest()):
        return None
    return json.loads(base64.urlsafe_b64decode(body + "=" * (-len(body) % 4)).decode("utf-8"))


def issue_token(user, tenant_id, client_id=""):
    """Creates a bearer token for the user and returns the TokenResult-shaped answer."""
    issued = now()
    expires = issued + datetime.timedelta(hours=TOKEN_HOURS)
    token = sign_token({"userName": user["userName"], "tenantId": tenant_id, "clientId": client_id,
                        "expires": iso(expires), "nonce": secrets.token_urlsafe(8)})
    with STATE.edit() as s:
        s["tokens"] = {k: v for k, v in s["tokens"].items() if parse_time(v["expires"]) > issued}
        s["tokens"][token] = {"userName": user["userName"], "tenantId": tenant_id,
                              "clientId": client_id, "expires": iso(expires)}
    utc = datetime.datetime.utcnow()
    gmt = "%a, %d %b %Y %H:%M:%S GMT"
    return {"access_token": token, "token_type": "bearer", "expires_in": TOKEN_HOURS * 3600,
            "userName": user["userName"], ".issued": utc.strftime(gmt),
            ".expires": (utc + datetime.timedelta(hours=TOKEN_HOURS)).strftime(gmt), "ExpiresDateTime": iso(expires),
            "TenantId": tenant_id, "UserEmail": user.get("email", ""), "Result": True}


# ---------------------------------------------------------------- requests
class Request:
    def __init__(self, handler, verb, body):
        self.verb = verb
        self.raw_path = handler.path
        self.path = norm_path(handler.path)
        self.rest = ""
        self.headers = handler.headers
        self.body = body
        query = handler.path.split("?", 1)[1] if "?" in handler.path else ""
        self.query = {k.lower(): v for k, v in urllib.parse.parse_qsl(query, keep_blank_values=True)}
        self.user = None       # the seed user of the bearer token
        self.tenant_id = 0     # the tenant the token was issued for
        host = handler.headers.get("Host") or "127.0.0.1:%d" % handler.server.server_port
        self.base_url = "http://%s/" % host

    def q(self, name, default=""):
        """Query value by case-insensitive name."""
        return self.query.get(name.lower(), default)

    def q_bool(self, name):
        return self.q(name).strip().lower() in ("true", "1")

    def q_int(self, name, default=0):
        try:
            return int(self.q(name))
        except ValueError:
            return default

    def text(self):
        return self.body.decode("utf-8-sig", "replace")

    def json(self, expect=dict):
        """The JSON body (an object by default; expect=list for an array, None for anything)."""
        text = self.text().strip()
        if not text:
            return expect() if expect else None
        try:
            data = json.loads(text)
        except ValueError:
            raise BadRequest("The request body is not valid JSON.")
        if expect and not isinstance(data, expect):
            raise BadRequest("The request body must be a JSON %s." % ("array" if expect is list else "object"))
        return data

    def client_id(self, name="clientId"):
        """clientId from the query, else from the ClientId header every request carries."""
        return self.q(name) or self.headers.get("ClientId", "")


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"
    server_version = "CloudStandIn/1.0"

    def do_GET(self):
        self.dispatch("GET")

    def do_POST(self):
        self.dispatch("POST")

    def do_PUT(self):
        self.dispatch("PUT")

    def do_DELETE(self):
        self.dispatch("DELETE")

    def do_HEAD(self):
        self.dispatch("HEAD")

    def read_body(self):
        if "chunked" in (self.headers.get("Transfer-Encoding") or "").lower():
            data = b""
            while True:
                size = int(self.rfile.readline().split(b";")[0].strip() or b"0", 16)
                if size == 0:
                    self.rfile.readline()
                    return data
                data += self.rfile.read(size)
                self.rfile.readline()
        length = int(self.headers.get("Content-Length") or 0)
        return self.rfile.read(length) if length else b""

    def dispatch(self, verb):
        try:
            req = Request(self, verb, self.read_body())
            reply = self.call(req)
        except BadRequest as e:
            reply = Reply(400, {"Message": str(e)})
        except Exception as e:  # a bug in a handler: answer 500 like the real service would
            import traceback
            traceback.print_exc()
            reply = Reply(500, {"Message": "An error has occurred.", "ExceptionMessage": str(e)})
        self.send_response(reply.status)
        self.send_header("Content-Type", reply.ctype)
        self.send_header("Content-Length", str(len(reply.body)))
        for name, value in reply.headers.items():
            self.send_header(name, value)
        self.end_headers()
        if verb != "HEAD":
            self.wfile.write(reply.body)

    def call(self, req):
        found = ROUTES.get((req.verb, req.path))
        if found is None:
            for verb, prefix, fn, auth in PREFIXES:
                if verb == req.verb and (req.path + "/").startswith(prefix):
                    found, req.rest = (fn, auth), req.path[len(prefix):]
                    break
        if found is None:
            return Reply(404, {"Message": "No HTTP resource was found that matches the request URI '%s'."
                               % (req.base_url + req.raw_path.lstrip("/"))})
        fn, auth = found
        if auth and not self.authorize(req):
            return Reply(401, {"Message": DENIED})
        result = fn(req)
        return result if isinstance(result, Reply) else Reply(200, result)

    def authorize(self, req):
        value = req.headers.get("Authorization") or ""
        if not value.lower().startswith("bearer "):
            return False
        with STATE.lock:
            info = STATE.data["tokens"].get(value[7:].strip()) or read_token(value[7:].strip())
        if not info or parse_time(info["expires"]) <= now():
            return False
        req.user = find_user(info["userName"])
        req.tenant_id = info["tenantId"]
        return req.user is not None

    def log_message(self, fmt, *args):
        if not os.environ.get("CLOUD_QUIET"):
            sys.stderr.write("%s %s\n" % (self.log_date_time_string(), fmt % args))


def load_areas():
    sys.path.insert(0, HERE)
    for path in sorted(glob.glob(os.path.join(HERE, "routes_*.py"))):
        importlib.import_module(os.path.splitext(os.path.basename(path))[0])


def main():
    load_areas()
    host = os.environ.get("CLOUD_HOST", "127.0.0.1")
    port = int(os.environ.get("CLOUD_PORT", "5080"))
    httpd = ThreadingHTTPServer((host, port), Handler)
    httpd.daemon_threads = True
    sys.stderr.write("cloud stand-in on http://%s:%d/ (%d routes)\n" % (host, port, len(ROUTES) + len(PREFIXES)))
    try:
        httpd.serve_forever()
    except KeyboardInterrupt:
        pass


if __name__ == "__main__":
    # Run as a script, this module is '__main__'; the route modules import 'server'. Make both names
    # the same module so there is one registry and one state.
    sys.modules.setdefault("server", sys.modules[__name__])
    main()
