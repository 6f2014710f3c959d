# Stand-in for the central cloud service, NOT the real service: the api/setup area (uploads to
# blob storage of POS logs, database copies and integration files; integration start times; new
# tenant). Uploads are kept in state["uploads"] keyed by the load id (CargaId) handed out.
import blob
from server import STATE, iso, issue_token, now, parse_time, route

CONTAINERS = {"poslog": "poslog", "database": "posdatabase", "integration": "integration"}


def _start(req, kind, **extra):
    """IniciaCargaArquivoResult: a new load id and the container URL + SAS on the emulator."""
    container = CONTAINERS[kind]
    try:
        blob.ensure_container(container)
    except OSError as e:
        message = "Armazenamento indisponivel: %s" % e
        return {"Result": False, "Message": message, "Resultado": False, "Mensagem": message}
    load_id = STATE.next_id("load")
    with STATE.edit() as s:
        s.setdefault("uploads", {})[str(load_id)] = dict(
            extra, kind=kind, container=container, clientId=req.client_id(), userName=req.user["userName"],
            tenantId=req.tenant_id, started=iso(now()), finished=None, files=[])
    return {"Result": True, "Message": "", "Resultado": True, "Mensagem": "", "CargaId": load_id,
            "Uri": blob.container_url(container), "Account": blob.container_sas(container)}


def _finish(load_id, files, **extra):
    """Checks each named blob on the emulator and records the upload as finished."""
    with STATE.lock:
        upload = STATE.data.get("uploads", {}).get(str(load_id))
    if upload is None:
        return False, "Carga %s nao encontrada." % load_id
    found = []
    for name in files:
        data = blob.get_blob(upload["container"], blob.blob_name(upload["container"], name))
        if data is None:
            return False, "Arquivo %s nao encontrado." % name
        found.append({"name": blob.blob_name(upload["container"], name), "size": len(data)})
    with STATE.edit() as s:
        s["uploads"][str(load_id)].update(extra, finished=iso(now()), files=found)
    return True, ""


def _load_id_of(container, url):
    """Blobs of POS logs and databases are named '<CargaId>_<store>_<terminal>_<file>'."""
    head = blob.blob_name(container, url).split("_", 1)[0]
    return int(head) if head.isdigit() else 0


@route("GET", "api/setup/StartPosLogUpload")
def start_pos_log_upload(req):
    return _start(req, "poslog")


@route("GET", "api/setup/FinishPosLogUpload")
def finish_pos_log_upload(req):
    files = [f for f in (req.q("currentFile"), req.q("previousFile")) if f]
    if not files:
        return {"Result": False, "Message": "Nenhum arquivo informado."}
    ok, message = _finish(_load_id_of("poslog", files[0]), files, requestedBy=req.q("userName"))
    return {"Result": ok, "Message": message}


@route("GET", "api/setup/StartPosDatabaseUpload")
def start_pos_database_upload(req):
    return _start(req, "database")


@route("GET", "api/setup/FinishPosDatabaseUpload")
def finish_pos_database_upload(req):
    url = req.q("databaseFile")
    ok, message = _finish(_load_id_of("posdatabase", url), [url], requestedBy=req.q("userName"))
    return {"Result": ok, "Message": message}


@route("GET", "api/setup/StartUpload")
def start_upload(req):
    return _start(req, "integration", type=req.q_int("type"), updateSalePoints=req.q_bool("updateSalePoints"))


@route("GET", "api/setup/FinishUpload")
def finish_upload(req):
    load_id = req.q_int("loadId")
    with STATE.lock:
        upload = STATE.data.get("uploads", {}).get(str(load_id))
    if upload is None or upload.get("type") != req.q_int("type"):
        ok, message = False, "Carga %s do tipo %s nao encontrada." % (req.q("loadId"), req.q("type"))
    else:
        ok, message = _finish(load_id, ["uploadfile-%09d.zip" % load_id])
    return {"Result": ok, "Message": message, "Resultado": ok}


@route("GET", "api/setup/GetStartTime")
def get_start_time(req):
    """When the last finished integration upload of this type by this client started; else the
    dateSync given; else null (the program then uses 2050-01-01)."""
    client_id, kind = req.client_id(), req.q_int("type")
    with STATE.lock:
        times = [u["started"] for u in STATE.data.get("uploads", {}).values()
                 if u.get("kind") == "integration" and u.get("type") == kind
                 and u.get("clientId") == client_id and u.get("finished")]
    if times:
        return max(times)
    given = parse_time(req.q("dateSync"))
    return iso(given) if given else None


@route("GET", "api/setup/NewTenant")
def new_tenant(req):
    """Registers a brand as a new tenant under the caller's, and answers a token for it."""
    name = req.q("brandName").strip()
    if not name:
        return {"Result": False, "Message": "Informe o nome da marca."}
    with STATE.edit() as s:
        tenant = next((t for t in s["tenants"] if t["Name"].lower() == name.lower()
                       and t["ParentTenantId"] == req.tenant_id), None)
    if tenant is None:
        tenant = {"Id": 1000 + STATE.next_id("tenant"), "Name": name, "BrandType": req.q("brandType"),
                  "ParentTenantId": req.tenant_id, "Active": True, "created": iso(now())}
        with STATE.edit() as s:
            s["tenants"].append(tenant)
    return issue_token(req.user, tenant["Id"], req.client_id())
