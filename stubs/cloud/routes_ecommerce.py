# Stand-in for the central cloud service, NOT the real service: the api/ecommerce area (online
# orders of the store's "vitrine" and their fulfilment by the supplying stores), api/omnicluster
# (orders between the stores of a cluster) and api/oficina (workshop requests).
# State: state["ecommerce"], started from seed.json["ecommerce"] on first use: stock per store and
# product, customers with their addresses (shared with routes_giftlist), orders, cluster orders
# and workshop requests. Order status values are those of the program's SaleStateEnum:
# 1 submitted, 2 confirmed, 5 invoiced by every supplying store, 101 cancelled.
import copy

from server import SEED, STATE, iso, now, parse_time, route

SEED_AREA = SEED.get("ecommerce", {})
NOVO, EM_ANDAMENTO, CONCLUIDO, CANCELADO = 1, 2, 5, 101
INVOICE_TYPES = {"venda": 1, "saida": 2, "entrada": 3, "remessa": 4}


def ok(**fields):
    answer = {"Result": True, "Message": ""}
    answer.update(fields)
    return answer


def fail(message):
    return {"Result": False, "Message": message}


def digits(text):
    return "".join(c for c in text or "" if c.isdigit())


def data(s):
    """This area's state (call inside STATE.edit()), made from the seed on first use."""
    if "ecommerce" not in s:
        s["ecommerce"] = {"inventory": copy.deepcopy(SEED_AREA.get("inventory", {})),
                          "customers": copy.deepcopy(SEED_AREA.get("customers", [])),
                          "workshop": copy.deepcopy(SEED_AREA.get("workshopRequests", [])),
                          "orders": {}, "omniOrders": {}}
    return s["ecommerce"]


def master_rows(table):
    with STATE.lock:
        return next((copy.deepcopy(t["rows"]) for t in STATE.data["masterData"]["tables"] if t["table"] == table), [])


def stores(req):
    """The tenant's stores: those of the master data and the extra ones of this area's seed."""
    return [r for r in master_rows("Store") + SEED_AREA.get("stores", []) if r.get("TenantId") == req.tenant_id]


def product_codes(req):
    return {r["Code"] for r in master_rows("Product") if r.get("TenantId") == req.tenant_id}


def find_customer(d, document="", email="", customer_id=""):
    for c in d["customers"]:
        if (document and digits(c["Document"]) == digits(document)) or (email and c["Email"].lower() == email.lower()) \
                or (customer_id and c["Id"] == customer_id):
            return c
    return None


def customer_view(c):
    return {k: v for k, v in c.items() if k != "Addresses"}


def zip_address(zip_code):
    return next((dict(z) for z in SEED_AREA.get("zipCodes", []) if z["ZipCode"] == digits(zip_code)), None)


def save_address(d, document, address, modify):
    """Adds (modify=False) or changes an address of the customer with the document; returns a reply."""
    customer = find_customer(d, document=document or "", customer_id=(address or {}).get("CustomerId") or "")
    if customer is None:
        return fail("Cliente %s não encontrado." % (document or (address or {}).get("CustomerId")))
    if len(digits(address.get("ZipCode"))) != 8:
        return fail("CEP inválido: informe os 8 dígitos.")
    if modify:
        current = next((a for a in customer["Addresses"] if a["Id"] == address.get("Id")), None)
        if current is None:
            return fail("Endereço %s não encontrado para o cliente." % address.get("Id"))
        current.update(address, CustomerId=customer["Id"])
        return ok(Address=current)
    address = dict(address, Id="%s-%d" % (customer["Id"], len(customer["Addresses"]) + 1), CustomerId=customer["Id"])
    customer["Addresses"].append(address)
    return ok(Address=address)


# ---------------------------------------------------------------- quotes and orders (both kinds)
def quote(req, d, body, store_codes, one_store=False, zip_code=None):
    """Gives each item the first of store_codes with enough stock (one_store: one store for all of
    them), and the shipping from each supplying store to the zip code; returns the reply."""
    dest = zip_address(zip_code or body.get("ZipCode"))
    if dest is None:
        return fail("CEP %s não encontrado." % (zip_code or body.get("ZipCode")))
    items = body.get("Items") or []
    if not items:
        return fail("Nenhum item informado.")
    stock = lambda store, item: d["inventory"].get(store, {}).get(item.get("ProductCode"), 0)
    if one_store:
        store = next((s for s in store_codes if all(stock(s, i) >= i.get("Quantity", 0) for i in items)), None)
        chosen = [store] * len(items)
    else:
        chosen = [next((s for s in store_codes if stock(s, i) >= i.get("Quantity", 0)), None) for i in items]
    out = []
    for item, store in zip(items, chosen):
        if not item.get("Quantity") or item["Quantity"] <= 0:
            return fail("Quantidade inválida para o produto %s." % item.get("ProductCode"))
        if store is None:
            return fail("Produto %s sem estoque para %g unidade(s)." % (item.get("ProductCode"), item["Quantity"]))
        out.append(dict(item, StoreCode=store))
    state_of = {s["StoreCode"]: s.get("State") for s in stores(req)}
    rates = SEED_AREA.get("shipping", {})
    shipping = sum(rates["sameState" if state_of.get(s) == dest["State"] else "otherState"] for s in sorted(set(chosen)))
    total = sum(i["Quantity"] * (i.get("Price") or 0) for i in out) + shipping
    return ok(Items=out, ShippingValue=round(shipping, 2), TotalValue=round(total, 2))


def submit(req, d, body, kind, prefix, store_codes, one_store=False):
    """Stores an order with the items quoted for the customer's address, and takes their stock."""
    customer = find_customer(d, document=body.get("CustomerDocument") or "")
    if customer is None:
        return None, fail("Cliente %s não encontrado." % body.get("CustomerDocument"))
    address = next((a for a in customer["Addresses"] if a["Id"] == body.get("AddressId")), None)
    if address is None:
        return None, fail("Endereço %s não encontrado para o cliente." % body.get("AddressId"))
    answer = quote(req, d, body, store_codes, one_store, address["ZipCode"])
    if not answer["Result"]:
        return None, answer
    number = "%s%06d" % (prefix, STATE.next_id(kind))
    items = [dict(i, ItemId=str(n + 1)) for n, i in enumerate(answer["Items"])]
    for i in items:
        d["inventory"][i["StoreCode"]][i["ProductCode"]] -= i["Quantity"]
    d[kind][number] = {"Number": number, "StoreCode": body.get("StoreCode"), "CustomerDocument": customer["Document"],
                       "CustomerEmail": customer["Email"], "State": address["State"], "Status": NOVO, "Items": items,
                       "ShippingValue": answer["ShippingValue"], "TotalValue": answer["TotalValue"],
                       "Downloaded": [], "Invoices": {}, "CreatedAt": iso(now())}
    return number, None


def change(order, number, status):
    """Confirms (EM_ANDAMENTO) or cancels (CANCELADO) an order; returns an error reply or None."""
    if order is None:
        return fail("Pedido %s não encontrado." % number)
    if order["Status"] == CANCELADO:
        return fail("Pedido %s já cancelado." % number)
    if status == EM_ANDAMENTO and order["Status"] != NOVO:
        return fail("Pedido %s já confirmado." % number)
    if status == CANCELADO and order["Status"] == CONCLUIDO:
        return fail("Pedido %s já faturado: não pode ser cancelado." % number)
    return None


def cancel(d, order):
    order["Status"] = CANCELADO
    for i in order["Items"]:
        d["inventory"][i["StoreCode"]][i["ProductCode"]] += i["Quantity"]


def summary(order):
    return {"OrderId": order["Number"], "EcommerceOrderId": order.get("EcommerceOrderId"),
            "StoreCode": order["StoreCode"], "Status": order["Status"]}


def supplies(order, store_code):
    return any(i["StoreCode"] == store_code for i in order["Items"])


# ---------------------------------------------------------------- api/ecommerce: checkout
@route("GET", "api/ecommerce/QueryZipAddress")
def query_zip_address(req):
    code = digits(req.q("zipCode"))
    if len(code) != 8:
        return fail("CEP inválido: informe os 8 dígitos.")
    found = [z for z in SEED_AREA.get("zipCodes", []) if z["ZipCode"] == code]
    return ok(Addresses=found) if found else fail("CEP %s não encontrado." % code)


@route("POST", "api/ecommerce/GetEcommerceInventory")
def get_ecommerce_inventory(req):
    """The stock the store can sell online: its own and that of the tenant's other stores."""
    store_code = req.json().get("StoreCode")
    codes = [s["StoreCode"] for s in stores(req)]
    if store_code not in codes:
        return fail("Loja %s não encontrada." % store_code)
    with STATE.edit() as s:
        inventory = data(s)["inventory"]
        items = [{"ProductCode": p, "Quantity": q, "StoreCode": c}
                 for c in codes for p, q in sorted(inventory.get(c, {}).items()) if q > 0]
    return ok(Items=items)


@route("GET", "api/ecommerce/GetEcommerceAddresses")
@route("GET", "api/omnicluster/GetOmniClusterAddresses")
def get_addresses(req):
    with STATE.edit() as s:
        customer = find_customer(data(s), document=req.q("customerDocument"), email=req.q("customerEmail"))
    if customer is None:
        return fail("Cliente %s não encontrado." % (req.q("customerDocument") or req.q("customerEmail")))
    return ok(Addresses=customer["Addresses"])


@route("GET", "api/ecommerce/GetEcommerceStores")
def get_ecommerce_stores(req):
    state, store_code = req.q("state").upper(), req.q("storeCode")
    with STATE.edit() as s:
        selling = set(data(s)["inventory"])
    found = [r for r in stores(req) if r["StoreCode"] in selling and (not state or r.get("State") == state)
             and (not store_code or r["StoreCode"] == store_code)]
    return ok(Stores=found)


@route("POST", "api/ecommerce/AddEcommerceAddress")
@route("POST", "api/omnicluster/AddOmniClusterAddress")
def add_address(req):
    body = req.json()
    with STATE.edit() as s:
        return save_address(data(s), body.get("CustomerDocument"), body.get("Address") or {}, False)


@route("POST", "api/ecommerce/ModifyEcommerceAddress")
@route("POST", "api/omnicluster/ModifyOmniClusterAddress")
def modify_address(req):
    body = req.json()
    with STATE.edit() as s:
        return save_address(data(s), body.get("CustomerDocument"), body.get("Address") or {}, True)


def selling_stores(req, d, first):
    """The store itself first, then the tenant's other stores that sell online."""
    return [first] + [s["StoreCode"] for s in stores(req) if s["StoreCode"] != first and s["StoreCode"] in d["inventory"]]


@route("POST", "api/ecommerce/SimulateEcommerce")
def simulate_ecommerce(req):
    body = req.json()
    with STATE.edit() as s:
        d = data(s)
        return quote(req, d, body, selling_stores(req, d, body.get("StoreCode")))


@route("POST", "api/ecommerce/SubmitEcommerce")
def submit_ecommerce(req):
    body = req.json()
    with STATE.edit() as s:
        d = data(s)
        number, error = submit(req, d, body, "orders", "EC", selling_stores(req, d, body.get("StoreCode")))
    return error or ok(OrderId=number)


@route("POST", "api/ecommerce/ConfirmEcommerce")
def confirm_ecommerce(req):
    body = req.json()
    with STATE.edit() as s:
        order = data(s)["orders"].get(body.get("OrderId"))
        error = change(order, body.get("OrderId"), EM_ANDAMENTO)
        if error:
            return error
        order.update(Status=EM_ANDAMENTO, TransactionNumber=body.get("TransactionNumber"), SaleNumber=body.get("SaleNumber"))
    return ok()


@route("POST", "api/ecommerce/CancelEcommerce")
def cancel_ecommerce(req):
    body = req.json()
    with STATE.edit() as s:
        d = data(s)
        order = d["orders"].get(body.get("OrderId"))
        error = change(order, body.get("OrderId"), CANCELADO)
        if error:
            return error
        cancel(d, order)
    return ok()


@route("GET", "api/ecommerce/QueryEcommerce")
def query_ecommerce(req):
    with STATE.edit() as s:
        order = data(s)["orders"].get(req.q("orderId"))
        if order is None:
            return fail("Pedido %s não encontrado." % req.q("orderId"))
        return ok(OrderId=order["Number"], StoreCode=order["StoreCode"], CustomerDocument=order["CustomerDocument"],
                  Status=order["Status"], Items=order["Items"])


@route("GET", "api/ecommerce/GetEcommerceReceipt")
def get_ecommerce_receipt(req):
    columns = req.q_int("columns", 48)
    with STATE.edit() as s:
        orders = data(s)["orders"].values()
        order = next((o for o in orders if o["Number"] == req.q("orderId") or
                      (req.q("transactionNumber") and o.get("TransactionNumber") == req.q("transactionNumber")
                       and o.get("SaleNumber") == req.q("saleNumber"))), None)
        if order is None:
            return fail("Pedido %s não encontrado." % (req.q("orderId") or req.q("transactionNumber")))
    line = lambda left, right="": (left[:columns - len(right) - 1].ljust(columns - len(right)) + right).rstrip()
    lines = ["PEDIDO ONLINE".center(columns).rstrip(), line("Pedido: " + order["Number"]),
             line("Venda: %s NSU: %s" % (order.get("SaleNumber") or "", order.get("TransactionNumber") or "")), "-" * columns]
    lines += [line("%g x %s (loja %s)" % (i["Quantity"], i["ProductCode"], i["StoreCode"]), "%.2f" % (i["Quantity"] * (i.get("Price") or 0)))
              for i in order["Items"]]
    lines += [line("Frete", "%.2f" % order["ShippingValue"]), line("TOTAL", "%.2f" % order["TotalValue"])]
    return ok(Receipt="\n".join(lines))


# ---------------------------------------------------------------- api/ecommerce: fulfilment in store
@route("GET", "api/ecommerce/EnumEcommerceByState")
def enum_ecommerce_by_state(req):
    with STATE.edit() as s:
        orders = data(s)["orders"].values()
        return ok(Requests=[summary(o) for o in orders if o["State"] == req.q("state").upper() and o["Status"] != CANCELADO])


@route("GET", "api/ecommerce/EnumStoreEcommerce")
def enum_store_ecommerce(req):
    """Confirmed orders the store supplies and has not downloaded yet."""
    store = req.q("storeCode")
    with STATE.edit() as s:
        orders = data(s)["orders"].values()
        return ok(Requests=[summary(o) for o in orders if o["Status"] == EM_ANDAMENTO and supplies(o, store)
                            and store not in o["Downloaded"]])


@route("GET", "api/ecommerce/ConfirmStoreEcommerceDownload")
def confirm_store_ecommerce_download(req):
    store, number = req.q("storeCode"), req.q("orderNumber")
    with STATE.edit() as s:
        order = data(s)["orders"].get(number)
        if order is None or not supplies(order, store):
            return fail("A loja %s não atende o pedido %s." % (store, number))
        if store not in order["Downloaded"]:
            order["Downloaded"].append(store)
    return ok()


@route("POST", "api/ecommerce/SimulateStoreEcommerce")
def simulate_store_ecommerce(req):
    body = req.json()
    with STATE.edit() as s:
        return quote(req, data(s), body, [body.get("StoreCode")])


@route("GET", "api/ecommerce/SetStoreEcommerceInvoice")
def set_store_ecommerce_invoice(req):
    store, number = req.q("storeCode"), req.q("orderId")
    date = parse_time(req.q("invoiceDate"))
    if not req.q("invoiceNumber") or date is None:
        return fail("Número e data da nota fiscal são obrigatórios.")
    with STATE.edit() as s:
        order = data(s)["orders"].get(number)
        if order is None or not supplies(order, store):
            return fail("A loja %s não atende o pedido %s." % (store, number))
        if order["Status"] != EM_ANDAMENTO:
            return fail("Pedido %s não está confirmado." % number)
        order["Invoices"][store] = {"Carrier": req.q("carrier"), "Tracking": req.q("tracking"), "InvoiceNumber": req.q("invoiceNumber"),
                                    "InvoiceKey": req.q("invoiceKey"), "InvoiceDate": iso(date)}
        if all(i["StoreCode"] in order["Invoices"] for i in order["Items"]):
            order["Status"] = CONCLUIDO
    return ok()


# ---------------------------------------------------------------- api/oficina (workshop requests)
def workshop(s, order_id):
    return next((r for r in data(s)["workshop"] if r["OrderId"] == order_id), None)


@route("GET", "api/oficina/EnumEcommerce")
def oficina_enum(req):
    with STATE.edit() as s:
        return ok(Requests=[{k: r.get(k) for k in ("OrderId", "EcommerceOrderId", "StoreCode", "Status")}
                            for r in data(s)["workshop"] if r["StoreCode"] == req.q("storeCode")])


@route("GET", "api/oficina/QueryEcommerce")
def oficina_query(req):
    with STATE.edit() as s:
        request = workshop(s, req.q("orderId"))
        return ok(**request) if request else fail("Requisição %s não encontrada." % req.q("orderId"))


@route("GET", "api/oficina/SetEcommerceOrderId")
def oficina_set_order_id(req):
    if not req.q("ecommerceOrderId"):
        return fail("Informe o pedido do e-commerce.")
    with STATE.edit() as s:
        request = workshop(s, req.q("orderId"))
        if request is None:
            return fail("Requisição %s não encontrada." % req.q("orderId"))
        request["EcommerceOrderId"] = req.q("ecommerceOrderId")
    return ok()


@route("GET", "api/oficina/SetEcommerceItemQuantity")
def oficina_set_item_quantity(req):
    quantity = req.q_int("quantity", -1)
    with STATE.edit() as s:
        request = workshop(s, req.q("orderId")) or {"Items": []}
        item = next((i for i in request["Items"] if i["ItemId"] == req.q("itemId")), None)
        if item is None:
            return fail("Item %s não encontrado na requisição %s." % (req.q("itemId"), req.q("orderId")))
        if quantity < 0:
            return fail("Quantidade inválida.")
        item["Quantity"] = quantity
    return ok()


# ---------------------------------------------------------------- api/omnicluster
def cluster(req, store_code):
    """(type, store codes) of the cluster the store belongs to, or None."""
    area = SEED_AREA.get("omniCluster", {})
    known = {s["StoreCode"] for s in stores(req)}
    codes = [c for c in area.get("stores", []) if c in known]
    return (area.get("type", 2), codes) if store_code in codes else None


def cluster_order(s, store, number):
    order = data(s)["omniOrders"].get(number)
    return order if order and order["StoreCode"] == store else None


@route("GET", "api/omnicluster/GetOmniCluster")
def get_omni_cluster(req):
    found = cluster(req, req.q("storeCode"))
    if found is None:
        return fail("A loja %s não pertence a um OmniCluster." % req.q("storeCode"))
    return ok(OmniClusterType=found[0], Stores=[s for s in stores(req) if s["StoreCode"] in found[1]])


@route("GET", "api/omnicluster/GetOmniClusterInventory")
def get_omni_cluster_inventory(req):
    found, product = cluster(req, req.q("storeCode")), req.q("productCode")
    if found is None:
        return fail("A loja %s não pertence a um OmniCluster." % req.q("storeCode"))
    if product not in product_codes(req):
        return fail("Produto %s não encontrado." % product)
    codes = [c for c in found[1] if not req.q("inventoryStoreCode") or c == req.q("inventoryStoreCode")]
    with STATE.edit() as s:
        inventory = data(s)["inventory"]
        return ok(Items=[{"ProductCode": product, "Quantity": inventory.get(c, {}).get(product, 0), "StoreCode": c} for c in codes])


def cluster_stores(req, body):
    found = cluster(req, body.get("StoreCode"))
    return found and (found[0] == 1, [body["StoreCode"]] + [c for c in found[1] if c != body["StoreCode"]])


@route("POST", "api/omnicluster/SimulateOmniCluster")
def simulate_omni_cluster(req):
    body = req.json()
    found = cluster_stores(req, body)
    if not found:
        return fail("A loja %s não pertence a um OmniCluster." % body.get("StoreCode"))
    with STATE.edit() as s:
        return quote(req, data(s), body, found[1], found[0])


@route("POST", "api/omnicluster/SubmitOmniCluster")
def submit_omni_cluster(req):
    body = req.json()
    found = cluster_stores(req, body)
    if not found:
        return fail("A loja %s não pertence a um OmniCluster." % body.get("StoreCode"))
    with STATE.edit() as s:
        number, error = submit(req, data(s), body, "omniOrders", "OC", found[1], found[0])
    return error or ok(OrderNumber=number)


@route("POST", "api/omnicluster/ConfirmOmniCluster")
@route("POST", "api/omnicluster/CancelOmniCluster")
def confirm_omni_cluster(req):
    body, confirming = req.json(), req.path.endswith("confirmomnicluster")
    with STATE.edit() as s:
        order = cluster_order(s, body.get("StoreCode"), body.get("OrderNumber"))
        error = change(order, body.get("OrderNumber"), EM_ANDAMENTO if confirming else CANCELADO)
        if error:
            return error
        if confirming:
            order["Status"] = EM_ANDAMENTO
        else:
            cancel(data(s), order)
    return ok()


@route("GET", "api/omnicluster/QueryOmniCluster")
def query_omni_cluster(req):
    with STATE.edit() as s:
        order = cluster_order(s, req.q("storeCode"), req.q("orderNumber"))
        if order is None:
            return fail("Pedido %s não encontrado para a loja %s." % (req.q("orderNumber"), req.q("storeCode")))
        return ok(OrderNumber=order["Number"], StoreCode=order["StoreCode"], CustomerDocument=order["CustomerDocument"],
                  Status=order["Status"], Items=order["Items"])


@route("GET", "api/omnicluster/EnumOmniCluster")
def enum_omni_cluster(req):
    start, end = req.q_int("statusStart"), req.q_int("statusEnd")
    if start > end:
        return fail("Faixa de status inválida: %d a %d." % (start, end))
    with STATE.edit() as s:
        orders = data(s)["omniOrders"].values()
        return ok(Requests=[summary(o) for o in orders if o["StoreCode"] == req.q("storeCode") and start <= o["Status"] <= end])


@route("GET", "api/omnicluster/EnumStoreOmniClusterRequest")
def enum_store_omni_cluster_request(req):
    """Confirmed cluster orders, still open, that the store supplies."""
    store = req.q("inventoryStoreCode")
    with STATE.edit() as s:
        orders = data(s)["omniOrders"].values()
        return ok(Requests=[summary(o) for o in orders if EM_ANDAMENTO <= o["Status"] < CONCLUIDO and supplies(o, store)])


@route("POST", "api/omnicluster/SetOmniClusterInvoice")
def set_omni_cluster_invoice(req):
    body = req.json()
    if not body.get("InvoiceNumber") or body.get("InvoiceType") not in INVOICE_TYPES.values():
        return fail("Tipo e número da nota fiscal são obrigatórios.")
    with STATE.edit() as s:
        order = data(s)["omniOrders"].get(body.get("OrderNumber"))
        if order is None or (order["StoreCode"] != body.get("StoreCode") and not supplies(order, body.get("StoreCode"))):
            return fail("A loja %s não atende o pedido %s." % (body.get("StoreCode"), body.get("OrderNumber")))
        order["Invoices"][str(body["InvoiceType"])] = {k: body.get(k) for k in ("StoreCode", "InvoiceNumber", "InvoiceKey")}
    return ok()


@route("GET", "api/omnicluster/GetOmniClusterInvoice")
def get_omni_cluster_invoice(req):
    kind = req.q("invoiceType")
    kind = INVOICE_TYPES.get(kind.lower(), req.q_int("invoiceType"))
    with STATE.edit() as s:
        order = data(s)["omniOrders"].get(req.q("orderNumber"))
        invoice = order and order["Invoices"].get(str(kind))
        if not invoice:
            return fail("Nota do tipo %s não informada para o pedido %s." % (req.q("invoiceType"), req.q("orderNumber")))
    return ok(Message="NF %s chave %s (loja %s)" % (invoice["InvoiceNumber"], invoice["InvoiceKey"], invoice["StoreCode"]))


@route("GET", "api/omnicluster/SetOmniClusterStatus")
def set_omni_cluster_status(req):
    status = req.q_int("status")
    with STATE.edit() as s:
        order = cluster_order(s, req.q("storeCode"), req.q("orderNumber"))
        if order is None:
            return fail("Pedido %s não encontrado para a loja %s." % (req.q("orderNumber"), req.q("storeCode")))
        if order["Status"] == CANCELADO or status < 1:
            return fail("Pedido %s cancelado ou status %d inválido." % (order["Number"], status))
        order["Status"] = status
    return ok(Message="Avisar o cliente %s: pedido %s no status %d." % (order["CustomerEmail"], order["Number"], status))
