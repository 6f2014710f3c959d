# Stand-in for the central cloud service, NOT the real service: the api/posdata area (heartbeat,
# remote settings and commands, master-data sync, sale/transaction upload).
import json

import blob
import syncdata
from server import COMMANDS, STATE, BadRequest, Reply, iso, now, route

TRANSACTION_CONTAINER = "transactions"
_zips = {}   # sync id -> zip bytes (rebuilt from the stored master data after a restart)


# ---------------------------------------------------------------- settings and heartbeat
def _client(s, client_id):
    return s["clients"].setdefault(client_id or "?", {})


def settings_answer(client_id, deliver):
    """GetSettingsResult for a client: '*' values, then the client's own; the pending commands named
    in `deliver` are answered and cleared ('*' commands go to the first client that asks)."""
    with STATE.edit() as s:
        answer = {"Result": True, "Message": ""}
        for key in ("*", client_id):
            answer.update(s["settings"].get(key, {}))
        for key in ("*", client_id):
            pending = s["commands"].get(key, {})
            for name in deliver:
                if name in pending:
                    answer[name] = pending.pop(name)
        for name in COMMANDS:
            answer.setdefault(name, "" if name.startswith("Request") else False)
        answer["LastPingTime"] = iso(now())
        client = _client(s, client_id)
        client["lastPing"] = answer["LastPingTime"]
        sent = {k: answer[k] for k in deliver if answer.get(k)}
        if sent:
            client.setdefault("commandsSent", []).append(dict(sent, at=answer["LastPingTime"]))
        if sent.get("CleanOfflineData"):
            client.pop("syncedVersion", None)   # the client drops its master data: CheckSync offers it again
    return answer


@route("GET", "api/posdata/Ping")
def ping(req):
    client_id = req.client_id()
    with STATE.edit() as s:
        _client(s, client_id).update(clientVersion=req.q("clientVersion"), revision=req.q_int("revision"),
                                     offline=req.q_bool("offline"), userName=req.user["userName"])
    return settings_answer(client_id, ("UpdateRequired", "UpdateRevision"))


@route("GET", "api/posdata/GetSettings")
def get_settings(req):
    client_id = req.client_id()
    with STATE.edit() as s:
        _client(s, client_id).update(
            clientVersion=req.q("clientVersion"), storeCode=req.q("storeCode"), terminalCode=req.q("terminalCode"),
            appName=req.q("appName"), sourcePos=req.q("sourcePos"), osVersion=req.q("osVersion"),
            revision=req.q_int("revision"), dbSize=req.q_int("dbSize"), userName=req.user["userName"])
    return settings_answer(client_id, COMMANDS)


@route("GET", "api/posdata/EndUpdateShared")
def end_update_shared(req):
    client_id = req.client_id()
    with STATE.edit() as s:
        _client(s, client_id)["sharedUpdatedAt"] = iso(now())
    return 1


# ---------------------------------------------------------------- master-data sync
@route("GET", "api/posdata/CheckSync")
def check_sync(req):
    """1 when the master data is newer than what this client last finished with EndSync."""
    with STATE.lock:
        version = STATE.data["masterData"]["version"]
        done = STATE.data["clients"].get(req.client_id(), {}).get("syncedVersion", 0)
    return 1 if version > done else 0


@route("GET", "api/posdata/StartSync")
def start_sync(req):
    """Starts a sync (operation=204 is the V2 file); the file is built at once."""
    client_id = req.client_id()
    if not client_id:
        return 0
    sync_id = STATE.next_id("sync")
    with STATE.edit() as s:
        master = s["masterData"]
        data, rows = syncdata.build_zip(master, req.tenant_id)
        _zips[sync_id] = data
        s.setdefault("syncs", {})[str(sync_id)] = {
            "clientId": client_id, "tenantId": req.tenant_id, "version": master["version"], "rows": rows,
            "operation": req.q("operation"), "started": iso(now()), "status": 1, "ended": None, "success": None}
    return sync_id


def _sync(req, key):
    with STATE.lock:
        sync = STATE.data.get("syncs", {}).get(str(req.q_int(key)))
    return sync if sync and sync["clientId"] == req.client_id() else None


@route("GET", "api/posdata/StatusSync")
def status_sync(req):
    sync = _sync(req, "id")
    if sync is None:
        return {"Status": -1, "Message": "Sincronizacao %s nao encontrada para o cliente." % req.q("id")}
    return {"Status": sync["status"], "Message": "%sfiles/sync/%d.zip" % (req.base_url, req.q_int("id"))}


@route("GET", "files/sync/*", auth=False)
def sync_file(req):
    """The zip itself (plain download, no token, like a storage URL)."""
    try:
        sync_id = int(req.rest.split(".")[0])
    except ValueError:
        return Reply(404, {"Message": "File not found."})
    with STATE.lock:
        sync = STATE.data.get("syncs", {}).get(str(sync_id))
        if sync is None:
            return Reply(404, {"Message": "File not found."})
        if sync_id not in _zips:
            _zips[sync_id] = syncdata.build_zip(STATE.data["masterData"], sync["tenantId"])[0]
    return Reply(200, _zips[sync_id], "application/zip")


@route("GET", "api/posdata/EndSync")
def end_sync(req):
    sync = _sync(req, "syncId")
    if sync is None:
        return 0
    success = req.q_bool("success")
    with STATE.edit() as s:
        sync.update(ended=iso(now()), success=success)
        s["syncs"][req.q("syncId")] = sync
        client = _client(s, sync["clientId"])
        if success:
            client["syncedVersion"] = max(client.get("syncedVersion", 0), sync["version"])
    _zips.pop(req.q_int("syncId"), None)
    return req.q_int("syncId")


# ---------------------------------------------------------------- sales and transactions
@route("POST", "api/posdata/SubmitSale")
def submit_sale(req):
    """Stores the sale; the same client and sale Id always get the same ServerSaleId."""
    body = req.json()
    sale, client_id = body.get("Sale") or {}, body.get("ClientId") or req.client_id()
    if not sale:
        raise BadRequest("Sale is required.")
    with STATE.edit() as s:
        for stored in s.setdefault("sales", []):
            if stored["clientId"] == client_id and stored["sale"].get("Id") == sale.get("Id"):
                return {"Id": sale.get("Id", 0), "ServerSaleId": stored["serverSaleId"]}
    server_id = STATE.next_id("sale")
    STATE.add("sales", {"serverSaleId": server_id, "clientId": client_id, "received": iso(now()), "sale": sale})
    return {"Id": sale.get("Id", 0), "ServerSaleId": server_id}


def _transaction_key(client_id, store_code, number):
    return "%s|%s|%s" % (client_id, store_code, number)


@route("POST", "api/posdata/StartSubmitTransaction")
def start_submit_transaction(req):
    """ServerTransactionId != 0 when this transaction was already received (FinishSubmitTransaction);
    else the container where the program is to put the transaction file."""
    body = req.json()
    key = _transaction_key(body.get("ClientId") or req.client_id(), body.get("StoreCode"), body.get("TransactionNumber"))
    with STATE.lock:
        done = STATE.data.get("transactions", {}).get(key)
    answer = {"Result": True, "Message": "", "TenantId": req.tenant_id, "ServerTransactionId": 0}
    if done:
        answer["ServerTransactionId"] = done["serverTransactionId"]
        return answer
    try:
        blob.ensure_container(TRANSACTION_CONTAINER)
    except OSError as e:
        return dict(answer, Result=False, Message="Armazenamento indisponivel: %s" % e)
    answer.update(Uri=blob.container_url(TRANSACTION_CONTAINER), Account=blob.container_sas(TRANSACTION_CONTAINER))
    return answer


@route("POST", "api/posdata/FinishSubmitTransaction")
def finish_submit_transaction(req):
    """Reads the uploaded file back from the emulator and stores the transaction under a new id."""
    body = req.json()
    client_id = body.get("ClientId") or req.client_id()
    key = _transaction_key(client_id, body.get("StoreCode"), body.get("TransactionNumber"))
    content = blob.get_blob(TRANSACTION_CONTAINER, body.get("FileName") or "")
    if content is None:
        return {"Result": False, "Message": "Arquivo %s nao encontrado." % body.get("FileName")}
    try:
        transaction = json.loads(content.decode("utf-8-sig"))
    except ValueError:
        return {"Result": False, "Message": "Arquivo %s invalido." % body.get("FileName")}
    server_id = STATE.next_id("transaction")
    with STATE.edit() as s:
        s.setdefault("transactions", {})[key] = {
            "serverTransactionId": server_id, "clientId": client_id, "tenantId": body.get("TenantId"),
            "storeCode": body.get("StoreCode"), "transactionNumber": body.get("TransactionNumber"),
            "date": body.get("Date"), "fileName": body.get("FileName"), "received": iso(now()),
            "transaction": transaction.get("Transaction", transaction)}
    return {"Result": True, "Message": ""}


@route("POST", "api/posdata/SubmitTransaction")
def submit_transaction(req):
    """Older direct upload of one transaction (not used by the program's jobs)."""
    body = req.json()
    tr, client_id = body.get("Transaction") or {}, body.get("ClientId") or req.client_id()
    if not tr:
        raise BadRequest("Transaction is required.")
    key = _transaction_key(client_id, tr.get("StoreCode"), tr.get("TransactionNumber"))
    with STATE.edit() as s:
        done = s.setdefault("transactions", {}).get(key)
        if done:
            return {"Id": tr.get("Id", 0), "ServerTransactionId": done["serverTransactionId"]}
    server_id = STATE.next_id("transaction")
    with STATE.edit() as s:
        s["transactions"][key] = {"serverTransactionId": server_id, "clientId": client_id,
                                  "storeCode": tr.get("StoreCode"), "transactionNumber": tr.get("TransactionNumber"),
                                  "received": iso(now()), "transaction": tr}
    return {"Id": tr.get("Id", 0), "ServerTransactionId": server_id}
