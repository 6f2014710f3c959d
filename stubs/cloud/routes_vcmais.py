# Stand-in for the central cloud service, NOT the real service: the api/vcmais area (payments the
# customer approves in the VcMais app). Payments are kept in state["vcmaisPayments"] keyed by the
# PaymentId this stand-in gives them. No app exists here: a payment counts as approved by the
# customer from its second status query on.
import uuid

from routes_ecommerce import digits, fail, ok
from server import STATE, iso, now, route


@route("POST", "api/vcmais/StartPayment")
def start_payment(req):
    body = req.json()
    value = body.get("PaymentValue") or 0
    items = body.get("Items") or []
    if len(digits(body.get("Document"))) != 11 or value <= 0:
        return fail("Informe o CPF do cliente e um valor maior que zero.")
    if items and abs(sum(i.get("Quantity", 0) * i.get("Price", 0) for i in items) - value) > 0.005:
        return fail("O valor do pagamento não confere com os itens.")
    payment = str(uuid.uuid4())
    with STATE.edit() as s:
        s.setdefault("vcmaisPayments", {})[payment] = {"StoreCode": body.get("StoreCode"), "Document": body["Document"],
                                                        "PaymentValue": value, "Queries": 0, "Status": "pendente"}
    return ok(PaymentId=payment)


def payment_of(s, payment_id):
    return s.setdefault("vcmaisPayments", {}).get(payment_id)


@route("GET", "api/vcmais/PaymentStatus")
def payment_status(req):
    try:
        total = float(req.q("totalValue"))
    except ValueError:
        total = -1
    with STATE.edit() as s:
        payment = payment_of(s, req.q("paymentId"))
        if payment is None or payment["StoreCode"] != req.q("storeCode"):
            return fail("Pagamento %s não encontrado para a loja %s." % (req.q("paymentId"), req.q("storeCode")))
        if abs(total - payment["PaymentValue"]) > 0.005:
            return fail("O valor %s não confere com o do pagamento." % req.q("totalValue"))
        payment["Queries"] += 1
        if payment["Status"] == "pendente" and payment["Queries"] >= 2:
            payment.update(Status="aprovado", ApprovedAt=iso(now()))
        status = payment["Status"]
    if status in ("pendente", "cancelado"):
        return ok(Pending=status == "pendente", Canceled=status == "cancelado")
    installments = 3 if payment["PaymentValue"] >= 100 else 1
    return ok(Finished=True, CardBin="411111", Installments=installments, DateTime=payment["ApprovedAt"],
              Receipt="VCMAIS\nCPF: %s\nValor: R$ %.2f em %dx\nPagamento: %s" % (
                  payment["Document"], payment["PaymentValue"], installments, req.q("paymentId")))


@route("GET", "api/vcmais/ConfirmPayment")
@route("GET", "api/vcmais/CancelPayment")
def confirm_or_cancel_payment(req):
    confirming = req.path.endswith("confirmpayment")
    with STATE.edit() as s:
        payment = payment_of(s, req.q("paymentId"))
        if payment is None:
            return fail("Pagamento %s não encontrado." % req.q("paymentId"))
        if payment["Status"] not in (("aprovado",) if confirming else ("pendente", "aprovado")):
            return fail("Pagamento %s está %s." % (req.q("paymentId"), payment["Status"]))
        payment["Status"] = "confirmado" if confirming else "cancelado"
    return ok()
