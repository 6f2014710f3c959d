# Stand-in for the central cloud service, NOT the real service: store credit (api/credit) and
# exchange vouchers (api/ExchangeVoucher). The credits and vouchers of each document come from
# seed.json "credit". A credit transaction is started (a token goes to the customer: it is kept in
# state["creditTransactions"], where a tester reads it), then confirmed with that token, which
# spends the credit, or cancelled, which gives it back.
import secrets

from routes_product import fail, ok
from server import SEED, STATE, iso, now, parse_time, route


def balance(document):
    """(items with what is left of each credit, value reserved by pending transactions)."""
    with STATE.lock:
        moves = [t for t in STATE.data.get("creditTransactions", {}).values() if t["CustomerDocument"] == document]
    spent = sum(t["Value"] for t in moves if t["status"] == "confirmada")
    items = []
    for c in sorted((c for c in SEED["credit"]["credits"] if c["CustomerDocument"] == document
                     and parse_time(c["ExpirationDate"]) > now()), key=lambda c: c["ExpirationDate"]):
        used = min(spent, c["Value"])
        spent -= used
        items.append({"TransactionNumber": c["TransactionNumber"], "AvailableValue": round(c["Value"] - used, 2),
                      "ExpirationDate": iso(parse_time(c["ExpirationDate"]))})
    return items, round(sum(t["Value"] for t in moves if t["status"] == "pendente"), 2)


@route("GET", "api/credit/GetCreditBalance")
def get_credit_balance(req):
    if not req.q("customerDocument"):
        return fail("Documento do cliente nao informado.")
    items, reserved = balance(req.q("customerDocument"))
    return ok(BalanceValue=round(sum(i["AvailableValue"] for i in items), 2), ReservedValue=reserved, Items=items)


@route("POST", "api/credit/StartCreditTransaction")
def start_credit_transaction(req):
    body = req.json()
    document, value = body.get("CustomerDocument"), round(float(body.get("Value") or 0), 2)
    items, reserved = balance(document)
    available = round(sum(i["AvailableValue"] for i in items) - reserved, 2)
    if value <= 0 or value > available:
        return fail("Saldo de credito de %.2f insuficiente para %.2f." % (available, value))
    number = "CT%07d" % STATE.next_id("creditTransaction")
    with STATE.edit() as s:
        s.setdefault("creditTransactions", {})[number] = {
            "CustomerDocument": document, "StoreCode": body.get("StoreCode"), "Value": value, "status": "pendente",
            "token": "%06d" % secrets.randbelow(1000000), "started": iso(now())}
    return dict(ok(TransactionNumber=number), Message="Token enviado ao cliente.")


def _close(req, status, check_token):
    body = req.json()
    with STATE.edit() as s:
        t = s.get("creditTransactions", {}).get(body.get("TransactionNumber") or "")
        if t is None or t["status"] == "cancelada" or (check_token and t["status"] != "pendente"):
            return fail("Transacao %s nao encontrada ou ja %s." % (body.get("TransactionNumber"), t["status"] if t else "encerrada"))
        if check_token and body.get("Token") != t["token"]:
            return fail("Token invalido.")
        t.update(status=status, closed=iso(now()))
        return ok()


@route("POST", "api/credit/ConfirmCreditTransaction")
def confirm_credit_transaction(req):
    return _close(req, "confirmada", True)


@route("POST", "api/credit/CancelCreditTransaction")
def cancel_credit_transaction(req):
    return _close(req, "cancelada", False)


@route("GET", "api/ExchangeVoucher/QueryVoucherValue")
def query_voucher_value(req):
    document = req.q("customerDocument")
    if not document:
        return fail("Documento do cliente nao informado.")
    return ok(Value=round(sum(v["Value"] for v in SEED["credit"]["vouchers"]
                              if v["CustomerDocument"] == document and v["StoreCode"] == req.q("storeCode")), 2))
