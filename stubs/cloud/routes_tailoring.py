# Stand-in for the central cloud service, NOT the real service: the api/tailoring area (cuts and
# services of the tailoring catalogue in seed.json["tailoring"], and tailoring orders).
# Orders are kept in state["tailoringOrders"]; Status follows the program's TailoringOrderStatusEnum
# (1 Criada ... 10 Concluida), 0 while the order awaits its confirmation.
from routes_ecommerce import fail, ok, stores
from server import SEED, STATE, iso, now, route

CATALOGUE = SEED.get("tailoring", {})
CONCLUIDA = 10


def order_of(s, number):
    return s.setdefault("tailoringOrders", {}).get(number)


@route("GET", "api/tailoring/GetTailoringProduct")
def get_tailoring_product(req):
    return ok(Products=CATALOGUE.get("products", []))


@route("GET", "api/tailoring/GetTailoringService")
def get_tailoring_service(req):
    return ok(Services=CATALOGUE.get("services", []))


@route("POST", "api/tailoring/AddTailoringOrder")
def add_tailoring_order(req):
    body = req.json()
    product = next((p for p in CATALOGUE.get("products", []) if p["Code"] == body.get("ProductCode")), None)
    services = [s for s in CATALOGUE.get("services", []) if s["Code"] in (body.get("ServiceCodes") or [])]
    if product is None or len(services) != len(body.get("ServiceCodes") or []):
        return fail("Corte ou serviço não encontrado: %s %s." % (body.get("ProductCode"), body.get("ServiceCodes")))
    if not body.get("CustomerDocument") or body.get("StoreCode") not in [s["StoreCode"] for s in stores(req)]:
        return fail("Informe a loja e o cliente do pedido.")
    total = round(product["Value"] + sum(s["Value"] for s in services), 2)
    with STATE.edit() as s:
        number = "AJ%06d" % STATE.next_id("tailoringOrder")
        s.setdefault("tailoringOrders", {})[number] = dict(body, OrderNumber=number, TotalValue=total, Status=0,
                                                           Cancelled=False, CreatedAt=iso(now()))
    return ok(OrderNumber=number, TotalValue=total)


def open_order(s, number):
    """The order if it can still change, else (None, error reply)."""
    order = order_of(s, number)
    if order is None:
        return None, fail("Pedido %s não encontrado." % number)
    if order["Cancelled"]:
        return None, fail("Pedido %s cancelado." % number)
    return order, None


@route("GET", "api/tailoring/ConfirmTailoringOrder")
def confirm_tailoring_order(req):
    with STATE.edit() as s:
        order, error = open_order(s, req.q("orderNumber"))
        if error or order["Status"]:
            return error or fail("Pedido %s já confirmado." % order["OrderNumber"])
        if req.q_bool("confirm"):
            order["Status"] = 1
        else:
            order["Cancelled"] = True
    return ok()


@route("GET", "api/tailoring/CancelTailoringOrder")
def cancel_tailoring_order(req):
    with STATE.edit() as s:
        order, error = open_order(s, req.q("orderNumber"))
        if error or order["Status"] == CONCLUIDA:
            return error or fail("Pedido %s concluído: não pode ser cancelado." % order["OrderNumber"])
        order["Cancelled"] = True
    return ok()


@route("POST", "api/tailoring/SetTailoringOrderStatus")
def set_tailoring_order_status(req):
    body = req.json()
    with STATE.edit() as s:
        order, error = open_order(s, body.get("OrderNumber"))
        if error:
            return error
        status = body.get("Status") or 0
        if not order["Status"] or not order["Status"] < status <= CONCLUIDA:
            return fail("O pedido %s não pode ir do status %d para %d." % (order["OrderNumber"], order["Status"], status))
        order["Status"] = status
    return ok()
