# Stand-in for the central cloud service, NOT the real service: store flags and tenant parameters
# (api/statistics GetStoreFlags and GetParameterList, api/fidelidade GetBooleanParameter).
# Flags come from seed.json "storeFlags" ('*' for every store, or keyed by StoreCode) for a store
# of the caller's tenant in the master data; parameter values from seed.json "parameters".
from server import SEED, STATE, route


def _store(req, store_code):
    with STATE.lock:
        for entry in STATE.data["masterData"]["tables"]:
            if entry["table"] == "Store":
                for row in entry["rows"]:
                    if row.get("StoreCode") == store_code and row.get("TenantId") == req.tenant_id:
                        return dict(row)
    return None


def _parameter(name):
    return str(SEED.get("parameters", {}).get(name.strip(), ""))


@route("GET", "api/statistics/GetStoreFlags")
def get_store_flags(req):
    store = _store(req, req.q("storeCode"))
    if store is None:
        return {"Result": False, "Message": "Loja %s nao encontrada." % req.q("storeCode")}
    flags = SEED.get("storeFlags", {})
    return dict(flags.get("*", {}), **flags.get(store["StoreCode"], {}), StoreId=store["Id"], Result=True, Message="")


@route("GET", "api/statistics/GetParameterList")
def get_parameter_list(req):
    """Values of the names given (joined by '___'), in the same order and joined the same way."""
    names = req.q("parameterList").split("___")
    return {"Result": True, "Message": "___".join(_parameter(n) for n in names)}


@route("GET", "api/fidelidade/GetBooleanParameter")
def get_boolean_parameter(req):
    return _parameter(req.q("parameter")).upper() in ("SIM", "TRUE")
