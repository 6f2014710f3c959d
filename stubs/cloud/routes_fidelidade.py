# Stand-in for the central cloud service, NOT the real service: the api/fidelidade (loyalty) area.
# Operations are kept in state["operations"] keyed "<storeCode>|<nsu>"; a route that registers a
# loyalty operation (ProcessaOperacao) should put it there too.
from server import STATE, iso, now, route


def _store_known(req, store_code):
    with STATE.lock:
        for entry in STATE.data["masterData"]["tables"]:
            if entry["table"] == "Store":
                return any(r.get("StoreCode") == store_code and r.get("TenantId") == req.tenant_id
                           for r in entry["rows"])
    return False


def _operation(req, action):
    """Checks store and NSU, records the action on the operation; returns (ok, message)."""
    store, nsu = req.q("codigoLoja"), req.q("nsu")
    if not nsu:
        return False, "NSU nao informado."
    if not _store_known(req, store):
        return False, "Loja %s nao encontrada." % store
    with STATE.edit() as s:
        op = s.setdefault("operations", {}).setdefault("%s|%s" % (store, nsu), {
            "storeCode": store, "nsu": nsu, "tenantId": req.tenant_id, "status": "pendente", "history": []})
        if op["status"] == "cancelada" and action != "cancelar":
            return False, "Operacao %s ja cancelada." % nsu
        op["history"].append(dict(req.query, action=action, at=iso(now()), clientId=req.client_id()))
        op["status"] = {"confirmar": "confirmada", "desfazer": "desfeita", "cancelar": "cancelada"}[action]
        op["saleNumber"] = req.q("saleNumber") or req.q("numeroVenda") or op.get("saleNumber")
    return True, ""


@route("GET", "api/fidelidade/ConfirmaOperacao")
def confirma_operacao(req):
    ok, message = _operation(req, "confirmar" if req.q_bool("confirma") else "desfazer")
    return {"Result": ok, "Message": message, "Resultado": ok}


@route("GET", "api/fidelidade/CancelaOperacao")
def cancela_operacao(req):
    ok, message = _operation(req, "cancelar")
    return {"Result": ok, "Message": message, "Resultado": ok, "Mensagem": message}
