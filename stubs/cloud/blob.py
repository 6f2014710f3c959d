# Stand-in for the central cloud service, NOT the real service: helpers that hand out access to
# the blob storage emulator (azurite) the way the service hands out access to its storage account:
# a container URL plus a container SAS token, signed with the emulator's account key.
#
# Env: BLOB_ENDPOINT (default http://127.0.0.1:10000/devstoreaccount1), BLOB_ACCOUNT, BLOB_KEY
# (default: the emulator's published development account and key).
import base64
import datetime
import hashlib
import hmac
import os
import urllib.error
import urllib.parse
import urllib.request

ACCOUNT = os.environ.get("BLOB_ACCOUNT", "devstoreaccount1")
# The emulator's well-known public development key (documented; not a secret).
KEY = os.environ.get("BLOB_KEY", "Eby8vdM02xNOcqFlqUwJPLlmEtlCDXJ1OUzFT50uSRZ6IFsuFq2UVErCz4I6tq/K1SZFPTOtr/KBHBeksoGMGw==")
ENDPOINT = os.environ.get("BLOB_ENDPOINT", "http://127.0.0.1:10000/" + ACCOUNT).rstrip("/")
VERSION = "2018-03-28"   # the storage API version the program's storage library (9.3.3) speaks

def _sign(text):
    return base64.b64encode(hmac.new(base64.b64decode(KEY), text.encode("utf-8"), hashlib.sha256).digest()).decode()


def container_url(container):
    return "%s/%s" % (ENDPOINT, container)


def container_sas(container, permissions="racw", hours=24):
    """Service SAS for one container (sr=c), version 2018-03-28, without the leading '?'."""
    expiry = (datetime.datetime.utcnow() + datetime.timedelta(hours=hours)).strftime("%Y-%m-%dT%H:%M:%SZ")
    resource = "/blob/%s/%s" % (ACCOUNT, container)
    # sp, st, se, canonicalized resource, si, sip, spr, sv, rscc, rscd, rsce, rscl, rsct
    to_sign = "\n".join([permissions, "", expiry, resource, "", "", "", VERSION, "", "", "", "", ""])
    query = [("sv", VERSION), ("sr", "c"), ("sp", permissions), ("se", expiry), ("sig", _sign(to_sign))]
    return urllib.parse.urlencode(query, quote_via=urllib.parse.quote, safe="")


def _request(method, path, query=None, body=b"", headers=None):
    """A request to the emulator signed with SharedKey. path is '/container[/blob]'.
    Returns (status, body bytes)."""
    query = query or {}
    headers = dict(headers or {})
    headers["x-ms-date"] = datetime.datetime.utcnow().strftime("%a, %d %b %Y %H:%M:%S GMT")
    headers["x-ms-version"] = VERSION
    if method in ("PUT", "POST"):
        headers.setdefault("Content-Type", "application/octet-stream")   # else urllib adds its own
    url_path = urllib.parse.urlparse(ENDPOINT).path + urllib.parse.quote(path)
    canon_headers = "".join("%s:%s\n" % (k.lower(), v.strip()) for k, v in sorted(headers.items(), key=lambda kv: kv[0].lower())
                            if k.lower().startswith("x-ms-"))
    canon_resource = "/%s%s" % (ACCOUNT, url_path) + "".join("\n%s:%s" % (k.lower(), v) for k, v in sorted(query.items()))
    length = str(len(body)) if body else ""
    to_sign = "\n".join([method, "", "", length, "", headers.get("Content-Type", ""), "", "", "", "", "", ""]) \
        + "\n" + canon_headers + canon_resource
    headers["Authorization"] = "SharedKey %s:%s" % (ACCOUNT, _sign(to_sign))
    url = "%s%s%s" % (ENDPOINT, urllib.parse.quote(path), ("?" + urllib.parse.urlencode(query)) if query else "")
    req = urllib.request.Request(url, data=body if method in ("PUT", "POST") else None, method=method, headers=headers)
    try:
        with urllib.request.urlopen(req, timeout=10) as resp:
            return resp.status, resp.read()
    except urllib.error.HTTPError as e:
        return e.code, e.read()


def ensure_container(container):
    """Creates the container on the emulator unless it exists (asked each time, so a restarted
    emulator with an empty folder still works). Raises OSError when the emulator is down or refuses."""
    status, body = _request("PUT", "/" + container, {"restype": "container"})
    if status not in (201, 409):
        raise OSError("blob emulator answered %d creating container %s: %s" % (status, container, body[:300]))


def blob_name(container, url_or_name):
    """The blob name from a full blob URL of this container, or the name itself."""
    prefix = container_url(container) + "/"
    text = (url_or_name or "").split("?")[0]
    return urllib.parse.unquote(text[len(prefix):] if text.startswith(prefix) else text)


def get_blob(container, name):
    """The blob's bytes, or None when it does not exist or the emulator cannot be reached."""
    try:
        status, body = _request("GET", "/%s/%s" % (container, name))
    except OSError:
        return None
    return body if status == 200 else None
