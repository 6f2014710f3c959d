# Stand-in for the downloads host, NOT the real one (App.config DownloadsUrl points here): the client's setup file
# and the POS customisation (userprograms/Auto_<tenant>.zip, with Auto_Galritec.zip for tenants without their own)
# and shared components (userprograms/Shared_<tenant>.zip), each with its Content-MD5, plus the cloud's fallbacks
# GetUserPrograms?id= and GetShared?id=. Files are small texts made here; the same request always gets the same bytes.
import base64
import hashlib
import io
import zipfile

from server import STATE, Reply, route

SETUP = b"Galritec.Client setup (stand-in: not an installer)\r\n"


def _zip(files):
    data = io.BytesIO()
    with zipfile.ZipFile(data, "w", zipfile.ZIP_DEFLATED) as z:
        for name, text in files:
            z.writestr(zipfile.ZipInfo(name, (2024, 1, 1, 0, 0, 0)), text)
    return data.getvalue()


def _tenant(text):
    """The tenant id of a seed tenant, else None."""
    with STATE.lock:
        rows = next((t["rows"] for t in STATE.data["masterData"]["tables"] if t["table"] == "Tenant"), [])
    return int(text) if text.isdigit() and any(r["Id"] == int(text) for r in rows) else None


def user_programs(tenant):
    """Extracted into the program's folder, so every entry is under UserPrograms/."""
    return _zip([("UserPrograms/Galritec.prg", "* Customizacao da loja, tenant %s\r\n" % tenant),
                 ("UserPrograms/Forms/Galritec.txt", "Formularios do tenant %s\r\n" % tenant)])


def shared(tenant):
    """Extracted into .\\Shared."""
    return _zip([("Galritec.Shared.txt", "Componentes compartilhados, tenant %s\r\n" % tenant),
                 ("Lib/Galritec.Lib.txt", "Biblioteca, tenant %s\r\n" % tenant)])


def _file(data, ctype="application/zip"):
    if data is None:
        return Reply(404, {"Message": "File not found."})
    return Reply(200, data, ctype, {"Content-MD5": base64.b64encode(hashlib.md5(data).digest()).decode()})


@route("GET", "downloads/client/setup.exe", auth=False)
@route("HEAD", "downloads/client/setup.exe", auth=False)
def setup(req):
    return _file(SETUP, "application/octet-stream")


@route("GET", "downloads/userprograms/*", auth=False)
@route("HEAD", "downloads/userprograms/*", auth=False)
def userprograms(req):
    name = req.rest.lower()
    if name == "auto_galritec.zip":
        return _file(user_programs("Galritec"))
    for prefix, build in (("auto_", user_programs), ("shared_", shared)):
        if name.startswith(prefix) and name.endswith(".zip"):
            tenant = _tenant(name[len(prefix):-4])
            return _file(build(tenant) if tenant else None)
    return _file(None)


@route("GET", "GetUserPrograms", auth=False)
def get_user_programs(req):
    tenant = _tenant(req.q("id"))
    return _file(user_programs(tenant) if tenant else None)


@route("GET", "GetShared", auth=False)
def get_shared(req):
    tenant = _tenant(req.q("id"))
    return _file(shared(tenant) if tenant else None)
