# Stand-in for the central cloud service, NOT the real service: the api/PreSale area (assisted
# sale from a tablet: a pre-sale is created, read, edited, paid, processed, confirmed or
# cancelled, or sent to e-commerce). Pre-sales are kept in state["presales"] by id, the tablets
# paired with store terminals in state["terminals"]; a processed pre-sale is also a loyalty
# operation in state["operations"], where the change-balance web service of routes_fidelidade_pdv
# finds it. Sale categories, terminals and loyalty points come from seed.json "presale"; products,
# prices and stock from routes_product.
import routes_product as product
from routes_fidelidade_pdv import CHANGE_BALANCE_PATH
from routes_product import fail, ok
from server import SEED, STATE, iso, now, parse_time, route

NOVO, EM_ANDAMENTO, SUSPENSO, INTEGRADA, CONCLUIDO, CANCELADO, FINALIZADO = 1, 2, 3, 4, 5, 101, 255
OPEN = (NOVO, EM_ANDAMENTO, SUSPENSO)
TROCA, PONTOS = 6, 4   # PaymentTypeEnum
PUBLIC = ("Id", "PreSaleNumber", "SaleCategoryId", "SalesmanCode", "SaleState", "CustomerDocument", "CustomerId",
          "StoreCode", "Discount", "Total", "Items", "Payments")


def money(value):
    return round(float(value), 2)


def number(text):
    try:
        return float((text or "0").replace(",", "."))
    except ValueError:
        return 0.0


def customer_id(tenant_id, document):
    rows = product.master_rows("CustomerLoyalty", tenant_id)
    return next((r["CustomerId"] for r in rows if r["CustomerDocument"] == document), 0)


def totals(p):
    live = [i for i in p["Items"] if not i["Cancel"]]
    p["Total"] = money(sum(i["ItemValue"] for i in live) - p["Discount"])
    return sum(i["ItemValue"] for i in live)


def answer(p, full=True):
    return ok(**{k: p[k] for k in PUBLIC}) if full else ok(Id=p["Id"])


def presale(req, s, key="preSaleId", value=None):
    p = s.setdefault("presales", {}).get(str(value if value is not None else req.q_int(key)))
    return p if p and p["tenantId"] == req.tenant_id else None


def find(req, s, where):
    return next((p for p in s.setdefault("presales", {}).values() if p["tenantId"] == req.tenant_id and where(p)), None)


def item_of(req, s, item_id):
    for p in s.setdefault("presales", {}).values():
        for i in p["Items"]:
            if p["tenantId"] == req.tenant_id and i["Id"] == item_id:
                return p, i
    return None, None


NOT_FOUND = "Pre-venda nao encontrada."
CLOSED = "Pre-venda %s nao esta aberta."


# ---------------------------------------------------------------- lifecycle
@route("GET", "api/PreSale/CreateNewPreSale")
def create_new_presale(req):
    category = req.q_int("saleCategoryId")
    if category and not any(c["Id"] == category and c["TenantId"] == req.tenant_id for c in SEED["presale"]["saleCategories"]):
        return fail("Categoria de venda %d nao encontrada." % category)
    store, number_ = req.headers.get("StoreCode", ""), req.q("preSaleNumber")
    with STATE.edit() as s:
        if number_ and find(req, s, lambda p: p["StoreCode"] == store and p["PreSaleNumber"] == number_ and p["SaleState"] != CANCELADO):
            return fail("Pre-venda %s ja existe na loja." % number_)
        new_id = STATE.next_id("presale")
        p = s.setdefault("presales", {})[str(new_id)] = {
            "Id": new_id, "PreSaleNumber": number_, "SaleCategoryId": category, "SalesmanCode": req.q("salesmanCode"),
            "SaleState": NOVO, "CustomerDocument": req.q("customerDocument"),
            "CustomerId": customer_id(req.tenant_id, req.q("customerDocument")), "StoreCode": store, "Discount": 0,
            "Total": 0, "Items": [], "Payments": [], "tenantId": req.tenant_id, "created": iso(now()),
            "TransactionNumber": None, "Confirmed": False}
        return answer(p)


@route("GET", "api/PreSale/GetPreSale")
def get_presale(req):
    with STATE.lock:
        s = STATE.data
        p = presale(req, s) if req.q_int("preSaleId") else find(req, s, lambda p: p["PreSaleNumber"] == req.q("preSaleNumber") != "")
        return answer(p) if p else fail(NOT_FOUND)


@route("POST", "api/PreSale/GetPreSaleList")
def get_presale_list(req):
    body = req.json()
    start, number_ = parse_time(body.get("StartDate") or ""), body.get("PreSaleNumber")
    store = req.headers.get("StoreCode", "")
    with STATE.lock:
        found = [p for p in STATE.data.get("presales", {}).values() if p["tenantId"] == req.tenant_id and p["StoreCode"] == store
                 and (p["PreSaleNumber"] == number_ if number_ else not start or parse_time(p["created"]) >= start)]
        return ok(PreSales=[answer(p) for p in sorted(found, key=lambda p: -p["Id"])])


@route("GET", "api/presale/VerifyPreSale")
def verify_presale(req):
    with STATE.lock:
        p = presale(req, STATE.data)
        return ok(TransactionNumber=p["TransactionNumber"], Confirmed=p["Confirmed"]) if p else fail(NOT_FOUND)


@route("GET", "api/PreSale/GetSaleState")
def get_sale_state(req):
    with STATE.lock:
        p = presale(req, STATE.data, "saleId")
        return ok(SaleState=p["SaleState"]) if p else fail(NOT_FOUND)


@route("POST", "api/PreSale/ChangeState")
def change_state(req):
    body = req.json()
    state = body.get("SaleState")
    with STATE.edit() as s:
        p = presale(req, s, value=body.get("SaleId", 0))
        if p is None:
            return fail(NOT_FOUND)
        if p["SaleState"] in (CANCELADO, FINALIZADO) or state not in (NOVO, EM_ANDAMENTO, SUSPENSO, INTEGRADA, CONCLUIDO, FINALIZADO):
            return fail("Pre-venda %s nao pode passar de %s para %s." % (p["Id"], p["SaleState"], state))
        p["SaleState"] = state
        return ok()


@route("GET", "api/PreSale/SavePreSaleNumber")
def save_presale_number(req):
    if not req.q("preSaleNumber"):
        return fail("Numero da pre-venda nao informado.")
    with STATE.edit() as s:
        p = presale(req, s, "saleId")
        if p is None:
            return fail(NOT_FOUND)
        p["PreSaleNumber"] = req.q("preSaleNumber")
        return ok()


@route("GET", "api/PreSale/Cancel")
def cancel(req):
    with STATE.edit() as s:
        p = presale(req, s, "saleId")
        if p is None:
            return fail(NOT_FOUND)
        if p["SaleState"] in (CANCELADO, FINALIZADO):
            return fail("Pre-venda %s ja esta %s." % (p["Id"], "cancelada" if p["SaleState"] == CANCELADO else "finalizada"))
        p.update(SaleState=CANCELADO, cancelReason=req.q_int("reason"))
        return ok()


@route("GET", "api/PreSale/GetSaleCategory")
def get_sale_category(req):
    return ok(Categories=[{k: c[k] for k in ("Id", "Code", "Description")}
                          for c in SEED["presale"]["saleCategories"] if c["TenantId"] == req.tenant_id])


# ---------------------------------------------------------------- editing
@route("GET", "api/PreSale/AddItem")
def add_item(req):
    qty, barcode = number(req.q("qty")), product.find_sku(req.tenant_id, req.q("sku"))
    if barcode is None:
        return fail("Produto %s nao encontrado." % req.q("sku"))
    if qty <= 0:
        return fail("Quantidade invalida.")
    with STATE.edit() as s:
        p = presale(req, s)
        if p is None or p["SaleState"] not in OPEN:
            return fail(CLOSED % req.q("preSaleId") if p else NOT_FOUND)
        item = {"Id": STATE.next_id("saleItem"), "SaleId": p["Id"], "ItemNumber": len(p["Items"]) + 1,
                "ProductCode": barcode["ProductCode"], "ProductBarcode": barcode["Barcode"], "SalesmanCode": p["SalesmanCode"],
                "Quantity": qty, "Price": barcode["Price"], "Discount": 0, "ItemValue": money(qty * barcode["Price"]), "Cancel": False}
        p["Items"].append(item)
        p["SaleState"] = EM_ANDAMENTO
        totals(p)
        return ok(Item=item, PreSale=answer(p) if req.q_bool("getPreSale") else None)


@route("GET", "api/PreSale/ChangeItemQuantity")
def change_item_quantity(req):
    qty = number(req.q("qty"))
    with STATE.edit() as s:
        p, item = item_of(req, s, req.q_int("saleItemId"))
        if item is None or item["Cancel"] or p["Id"] != req.q_int("preSaleId"):
            return fail("Item %s nao encontrado na pre-venda." % req.q("saleItemId"))
        if p["SaleState"] not in OPEN or qty <= 0:
            return fail("Quantidade invalida." if qty <= 0 else CLOSED % p["Id"])
        item.update(Quantity=qty, ItemValue=money(qty * item["Price"] - item["Discount"]))
        totals(p)
        return answer(p, req.q_bool("getPreSale"))


@route("GET", "api/PreSale/CancelItem")
def cancel_item(req):
    with STATE.edit() as s:
        p, item = item_of(req, s, req.q_int("saleItemId"))
        if item is None or item["Cancel"]:
            return fail("Item %s nao encontrado ou ja cancelado." % req.q("saleItemId"))
        if p["SaleState"] not in OPEN:
            return fail(CLOSED % p["Id"])
        item["Cancel"] = True
        totals(p)
        return ok()


def _discount(body, gross):
    return money(body.get("DiscountValue") or gross * float(body.get("DiscountPercent") or 0) / 100)


@route("POST", "api/PreSale/SetDiscountResult")
def set_discount(req):
    body = req.json()
    with STATE.edit() as s:
        p = presale(req, s, value=body.get("PreSaleId", 0))
        if p is None or p["SaleState"] not in OPEN:
            return fail(CLOSED % p["Id"] if p else NOT_FOUND)
        gross, discount = totals(p), _discount(body, totals(p))
        if not 0 <= discount <= gross:
            return fail("Desconto de %.2f invalido para o valor de %.2f." % (discount, gross))
        p.update(Discount=discount, discountType=body.get("DiscountType"))
        totals(p)
        return ok(Discount=discount, Total=p["Total"])


@route("POST", "api/PreSale/SetItemDiscount")
def set_item_discount(req):
    body = req.json()
    with STATE.edit() as s:
        p, item = item_of(req, s, body.get("SaleItemId", 0))
        if item is None or item["Cancel"] or p["SaleState"] not in OPEN:
            return fail("Item %s nao encontrado em pre-venda aberta." % body.get("SaleItemId"))
        gross = money(item["Quantity"] * item["Price"])
        discount = _discount(body, gross)
        if not 0 <= discount <= gross:
            return fail("Desconto de %.2f invalido para o item de %.2f." % (discount, gross))
        item.update(Discount=discount, ItemValue=money(gross - discount), discountType=body.get("DiscountType"))
        totals(p)
        return ok(Discount=discount, ItemValue=item["ItemValue"])


@route("POST", "api/PreSale/SetCustomerOnSale")
def set_customer_on_sale(req):
    body = req.json()
    document = "".join(ch for ch in body.get("CustomerDocument") or "" if ch.isdigit())
    if len(document) not in (11, 14):
        return fail("Documento do cliente invalido.")
    with STATE.edit() as s:
        p = presale(req, s, value=body.get("SaleId", 0))
        if p is None or p["SaleState"] not in OPEN:
            return fail(CLOSED % p["Id"] if p else NOT_FOUND)
        p.update(CustomerDocument=document, CustomerId=customer_id(req.tenant_id, document))
        return ok()


# ---------------------------------------------------------------- payment and closing
@route("POST", "api/PreSale/AddPayment")
def add_payment(req):
    body = req.json()
    payments = body.get("Payments") or []
    if not payments or any(float(x.get("Value") or 0) <= 0 or not 1 <= (x.get("PaymentType") or 0) <= 13 for x in payments):
        return fail("Pagamento invalido.")
    with STATE.edit() as s:
        p = presale(req, s, value=body.get("PreSaleId", 0))
        if p is None or p["SaleState"] not in OPEN:
            return fail(CLOSED % p["Id"] if p else NOT_FOUND)
        paid = sum(x["Value"] for x in p["Payments"]) + sum(float(x["Value"]) for x in payments)
        if money(paid) > p["Total"]:
            return fail("Pagamentos de %.2f excedem o total de %.2f." % (paid, p["Total"]))
        for x in payments:
            p["Payments"].append(dict(x, Id=STATE.next_id("salePayment"), SaleId=p["Id"], PaymentNumber=len(p["Payments"]) + 1,
                                      Date=x.get("Date") or iso(now()), Value=money(x["Value"])))
        return ok(Payments=p["Payments"])


@route("GET", "api/PreSale/CancelPayment")
def cancel_payment(req):
    with STATE.edit() as s:
        p = find(req, s, lambda p: any(x["Id"] == req.q_int("paymentId") for x in p["Payments"]))
        if p is None or p["SaleState"] not in OPEN:
            return fail("Pagamento %s nao encontrado em pre-venda aberta." % req.q("paymentId"))
        p["Payments"] = [x for x in p["Payments"] if x["Id"] != req.q_int("paymentId")]
        return answer(p, req.q_bool("getPreSale"))


@route("POST", "api/PreSale/LoyaltyRedeemPoints")
def loyalty_redeem_points(req):
    body = req.json()
    points = float(body.get("Points") or 0)
    with STATE.edit() as s:
        p = presale(req, s, value=body.get("PreSaleId", 0))
        if p is None or p["SaleState"] not in OPEN:
            return fail(CLOSED % p["Id"] if p else NOT_FOUND)
        document = p["CustomerDocument"]
        redeemed = s.setdefault("pointsRedeemed", {})
        balance = SEED["presale"]["loyaltyPoints"].get(document, 0) - redeemed.get(document, 0)
        if not document or points <= 0 or points > balance:
            return fail("Saldo de %s pontos insuficiente para resgatar %s." % (balance, points) if document else "Pre-venda sem cliente.")
        program = next((r for r in product.master_rows("LoyaltyProgram", req.tenant_id) if r["Target"] == 1), {})
        value = money(points / (program.get("RedeemParity") or 1))
        if value > p["Total"] - sum(x["Value"] for x in p["Payments"]):
            return fail("Valor do resgate maior que o saldo a pagar.")
        redeemed[document] = redeemed.get(document, 0) + points
        payment = {"Id": STATE.next_id("salePayment"), "SaleId": p["Id"], "PaymentNumber": len(p["Payments"]) + 1,
                   "PaymentType": PONTOS, "Date": iso(now()), "Value": value}
        p["Payments"].append(payment)
        return ok(Payment=payment)


def _close(req, s, p, transaction_number, state):
    p.update(TransactionNumber=transaction_number, SaleState=state)
    s.setdefault("operations", {})["%s|%s" % (p["StoreCode"], transaction_number)] = {
        "storeCode": p["StoreCode"], "nsu": transaction_number, "tenantId": req.tenant_id, "status": "pendente",
        "history": [{"action": "presale", "preSaleId": p["Id"], "at": iso(now()), "clientId": req.client_id()}]}
    return ok(TransactionNumber=transaction_number)


@route("POST", "api/presale/ProcessaOperacao")
def processa_operacao(req):
    body = req.json()
    with STATE.edit() as s:
        p = presale(req, s, value=body.get("PreSaleId", 0))
        if p is None or p["SaleState"] not in OPEN:
            return fail(CLOSED % p["Id"] if p else NOT_FOUND)
        paid = money(sum(x["Value"] for x in p["Payments"]))
        if not [i for i in p["Items"] if not i["Cancel"]] or paid != p["Total"]:
            return fail("Pagamentos de %.2f nao conferem com o total de %.2f." % (paid, p["Total"]))
        return _close(req, s, p, "%09d" % STATE.next_id("nsu"), CONCLUIDO)


@route("GET", "api/PreSale/ConfirmOperation")
def confirm_operation(req):
    nsu = req.q("nsu")
    with STATE.edit() as s:
        p = find(req, s, lambda p: nsu and p["TransactionNumber"] == nsu)
        if p is None:
            return fail("Operacao %s nao encontrada." % nsu)
        if p["SaleState"] == CANCELADO:
            return fail("Operacao %s cancelada." % nsu)
        p.update(SaleNumber=req.q("saleNumber"), Confirmed=True, SaleState=FINALIZADO)
        s["operations"]["%s|%s" % (p["StoreCode"], nsu)]["status"] = "confirmada"
        change = money(sum(x["Value"] for x in p["Payments"] if x["PaymentType"] == TROCA))
        return ok(CustomerDocument=p["CustomerDocument"], TransactionNumber=nsu, Value=change,
                  UrlWebService=req.base_url + CHANGE_BALANCE_PATH if change else None)


@route("GET", "api/PreSale/GetCustomerChangeDetail")
def get_customer_change_detail(req):
    nsu, number_ = req.q("nsu"), req.q("preSaleNumber")
    with STATE.lock:
        p = find(req, STATE.data, lambda p: (nsu and p["TransactionNumber"] == nsu) or (number_ and p["PreSaleNumber"] == number_))
        if p is None:
            return fail(NOT_FOUND)
        return ok(Items=[i for i in p["Items"] if not i["Cancel"]], Payments=[x for x in p["Payments"] if x["PaymentType"] == TROCA])


# ---------------------------------------------------------------- e-commerce (endless aisle)
def _supplying_stores(req, p):
    items, stock = [i for i in p["Items"] if not i["Cancel"]], product.stock()
    ids = {b["Barcode"]: b["Id"] for b in product.barcodes(req.tenant_id)}
    return [st for st in product.stores(req.tenant_id) if items and all(
        stock.get("%s|%s" % (ids[i["ProductBarcode"]], st["StoreCode"]), 0) >= i["Quantity"] for i in items)], ids


@route("GET", "api/PreSale/SimulateEcommerce")
def simulate_ecommerce(req):
    with STATE.lock:
        p = presale(req, STATE.data)
        if p is None:
            return fail(NOT_FOUND)
        stores, _ = _supplying_stores(req, p)
        return ok(Stores=stores) if stores else fail("Nenhuma loja com estoque para os itens da pre-venda %s." % p["Id"])


@route("POST", "api/PreSale/SubmitEcommerce")
def submit_ecommerce(req):
    body = req.json()
    with STATE.edit() as s:
        p = presale(req, s, value=body.get("PreSaleId", 0))
        if p is None or p["SaleState"] not in OPEN:
            return fail(CLOSED % p["Id"] if p else NOT_FOUND)
        stores, ids = _supplying_stores(req, p)
        if body.get("StoreCode") not in [st["StoreCode"] for st in stores]:
            return fail("Loja %s sem estoque para a pre-venda %s." % (body.get("StoreCode"), p["Id"]))
        for i in p["Items"]:
            if not i["Cancel"]:
                s["inventory"]["%s|%s" % (ids[i["ProductBarcode"]], body["StoreCode"])] -= i["Quantity"]
        return _close(req, s, p, "EC%07d" % STATE.next_id("ecommerceOrder"), INTEGRADA)


# ---------------------------------------------------------------- tablets and store terminals
def _terminal(req, s):
    row = next((t for t in SEED["presale"]["terminals"] if t["Id"] == req.q_int("storeTerminalId")
                and t["TenantId"] == req.tenant_id), None)
    return row, (s.setdefault("terminals", {}).setdefault(str(row["Id"]), {}) if row else None)


def _terminal_answer(row):
    return ok(StoreTerminalId=row["Id"], StoreCode=row["StoreCode"], TerminalCode=row["TerminalCode"])


@route("GET", "api/PreSale/GetStoreTerminalList")
def get_store_terminal_list(req):
    store = req.headers.get("StoreCode", "")
    with STATE.lock:
        paired = STATE.data.get("terminals", {})
        return ok(StoreTerminals=[dict({k: t[k] for k in ("Id", "TerminalCode", "StoreTerminalType")},
                                       **{k: v for k, v in paired.get(str(t["Id"]), {}).items() if k[0].isupper()})
                                  for t in SEED["presale"]["terminals"] if t["TenantId"] == req.tenant_id and t["StoreCode"] == store])


@route("GET", "api/PreSale/ConfigureTerminal")
def configure_terminal(req):
    device = req.q("deviceUid") or req.q("hostname")
    with STATE.edit() as s:
        row, paired = _terminal(req, s)
        if row is None:
            return fail("Terminal %s nao encontrado." % req.q("storeTerminalId"))
        if paired.get("DeviceUid") not in (None, device):
            return fail("Terminal %s ja configurado em outro dispositivo." % row["TerminalCode"])
        paired.update(DeviceUid=device, HostAddress=req.q("ip"), HostName=req.q("hostname"),
                      osVersion=req.q("osVersion"), clientVersion=req.q("clientVersion"))
        return _terminal_answer(row)


@route("GET", "api/PreSale/ReleaseTerminal")
def release_terminal(req):
    with STATE.edit() as s:
        row, paired = _terminal(req, s)
        if row is None or not paired:
            return fail("Terminal %s nao esta configurado." % req.q("storeTerminalId"))
        paired.clear()
        return _terminal_answer(row)
