# Stand-in for the central cloud service, NOT the real service: the api/service area (mobile phone
# top-up). Operators and their products come from seed.json["phoneOperators"]; credits requested
# are kept in state["phoneCredits"] keyed by the id this stand-in gives them.
from routes_ecommerce import digits, fail, ok, stores
from server import SEED, STATE, iso, now, route

OPERATORS = SEED.get("phoneOperators", [])


def item(entry):
    return {"Code": entry["Code"], "Description": entry["Description"], "Value": entry.get("Value", 0)}


@route("GET", "api/service/GetPhoneOperator")
def get_phone_operator(req):
    """Operators serving the given state, else the state of the store."""
    state = req.q("state").upper() or next((s.get("State") for s in stores(req) if s["StoreCode"] == req.q("storeCode")), None)
    if not state:
        return fail("Loja %s não encontrada." % req.q("storeCode"))
    return ok(Operators=[item(o) for o in OPERATORS if state in o["States"]])


@route("GET", "api/service/GetOperatorProduct")
def get_operator_product(req):
    operator = next((o for o in OPERATORS if o["Code"] == req.q("operatorCode")), None)
    if operator is None:
        return fail("Operadora %s não encontrada." % req.q("operatorCode"))
    return ok(Products=[item(p) for p in operator["Products"]])


@route("POST", "api/service/RequestPhoneCredit")
def request_phone_credit(req):
    body = req.json()
    operator = next((o for o in OPERATORS if o["Code"] == body.get("OperatorCode")), {"Products": []})
    product = next((p for p in operator["Products"] if p["Code"] == body.get("ProductCode")), None)
    if product is None:
        return fail("Produto %s da operadora %s não encontrado." % (body.get("ProductCode"), body.get("OperatorCode")))
    if len(digits(body.get("PhoneNumber"))) not in (10, 11):
        return fail("Telefone inválido: informe DDD e número.")
    with STATE.edit() as s:
        credit = STATE.next_id("phoneCredit")
        s.setdefault("phoneCredits", {})[str(credit)] = dict(body, Operator=operator["Description"], Value=product["Value"],
                                                             Status="pendente", CreatedAt=iso(now()))
    return ok(CreditId=credit)


@route("GET", "api/service/ConfirmPhoneCredit")
def confirm_phone_credit(req):
    with STATE.edit() as s:
        credit = s.setdefault("phoneCredits", {}).get(req.q("creditId"))
        if credit is None or credit["Status"] != "pendente":
            return fail("Recarga %s não encontrada ou já %s." % (req.q("creditId"), (credit or {}).get("Status", "encerrada")))
        credit["Status"] = "confirmada" if req.q_bool("confirm") else "cancelada"
        if credit["Status"] == "cancelada":
            return ok()
    return ok(Receipt="RECARGA %s\nTelefone: %s\nValor: R$ %.2f\nComprovante: %s-%s" % (
        credit["Operator"], credit["PhoneNumber"], credit["Value"], credit["StoreCode"], req.q("creditId")))
