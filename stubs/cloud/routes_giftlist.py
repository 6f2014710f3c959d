# Stand-in for the central cloud service, NOT the real service: the api/GiftList area (gift
# registries with their members and items, and the online store's customer records).
# Lists are kept in state["giftLists"] keyed by the id this stand-in gives them.
# Customers and their addresses are those of routes_ecommerce (state["ecommerce"]["customers"]).
import datetime

from routes_ecommerce import customer_view, data, digits, fail, find_customer, master_rows, ok, product_codes, save_address
from server import STATE, iso, parse_time, route


def lists(s):
    return s.setdefault("giftLists", {})


def view(g):
    return {k: v for k, v in g.items() if k != "Items"}


def quantity(req):
    """Quantities come in the client machine's culture: '1,5' or '1.5'."""
    try:
        return float(req.q("qty").replace(",", "."))
    except ValueError:
        return 0


def event_date(text):
    text = (text or "").strip()
    try:
        return datetime.datetime.strptime(text, "%d/%m/%Y")
    except ValueError:
        return parse_time(text)


def found(items):
    return ok(GiftLists=[view(g) for g in items]) if items else fail("Nenhuma lista encontrada.")


@route("POST", "api/GiftList/CreateGiftList")
def create_gift_list(req):
    body = req.json()
    date = parse_time(body.get("EventDate"))
    if not (body.get("Name") or "").strip() or date is None or date.date() < datetime.date.today():
        return fail("Informe o nome da lista e uma data de evento futura.")
    with STATE.edit() as s:
        lists(s)
        number = STATE.next_id("giftList")
        s["giftLists"][str(number)] = dict({k: body.get(k) for k in ("Name", "GiftListType", "EventLocation", "EventCity",
                                                                     "CustomerDocument", "CustomerEmail")},
                                           GiftListId=number, EventDate=iso(date), Members=[], Items=[])
    return ok(GiftListId=number)


@route("POST", "api/GiftList/GiftListMemberInsertUpdate")
def member_insert_update(req):
    """Members with GiftListMemberId 0 are added to their list; the others are changed."""
    members = req.json(list)
    with STATE.edit() as s:
        saved = []
        for member in members:
            gift_list = lists(s).get(str(member.get("GiftListId")))
            if gift_list is None:
                return fail("Lista %s não encontrada." % member.get("GiftListId"))
            current = next((m for m in gift_list["Members"] if m["GiftListMemberId"] == member.get("GiftListMemberId")), None)
            if current is None:
                if member.get("GiftListMemberId"):
                    return fail("Membro %s não encontrado na lista." % member["GiftListMemberId"])
                current = {"GiftListMemberId": STATE.next_id("giftListMember"), "GiftListId": gift_list["GiftListId"]}
                gift_list["Members"].append(current)
            current.update(Name=member.get("Name"), Email=member.get("Email"))
            saved.append(current)
    return ok(Members=saved)


@route("GET", "api/GiftList/RemoveMemberList")
def remove_member(req):
    with STATE.edit() as s:
        gift_list = lists(s).get(req.q("GiftListId")) or {"Members": []}
        kept = [m for m in gift_list["Members"] if m["GiftListMemberId"] != req.q_int("GiftListMemberId")]
        if len(kept) == len(gift_list["Members"]):
            return fail("Membro %s não encontrado na lista %s." % (req.q("GiftListMemberId"), req.q("GiftListId")))
        gift_list["Members"] = kept
    return ok()


@route("GET", "api/GiftList/SearchGiftList")
def search_gift_list(req):
    date = parse_time(req.q("eventDate"))
    match = lambda value, text: not text or text.lower() in (value or "").lower()
    with STATE.edit() as s:
        return found([g for g in lists(s).values() if match(g["Name"], req.q("name")) and match(g["EventLocation"], req.q("eventLocation"))
                      and match(g["EventCity"], req.q("eventCity")) and (date is None or parse_time(g["EventDate"]).date() == date.date())])


@route("GET", "api/GiftList/GetGiftList")
def get_gift_list(req):
    with STATE.edit() as s:
        return found([g for k, g in lists(s).items() if k == req.q("giftListId")])


@route("GET", "api/GiftList/GetGiftListByClientCpf")
@route("GET", "api/GiftList/GiftListGetByClientEmail")
@route("GET", "api/GiftList/GiftListGetByClientCpfOrEmail")
def get_gift_list_by_client(req):
    document = digits(req.q("clienteCpf") or req.q("customerDocument"))
    email = (req.q("clienteEmail") or req.q("customerEmail")).lower()
    with STATE.edit() as s:
        return found([g for g in lists(s).values() if (document and digits(g["CustomerDocument"]) == document)
                      or (email and (g["CustomerEmail"] or "").lower() == email)])


@route("GET", "api/GiftList/GiftListGetByDateEvent")
def get_gift_list_by_date(req):
    date = event_date(req.q("dataEvento"))
    if date is None:
        return fail("Data do evento inválida: %s." % req.q("dataEvento"))
    with STATE.edit() as s:
        return found([g for g in lists(s).values() if parse_time(g["EventDate"]).date() == date.date()])


@route("GET", "api/GiftList/GetSkuList")
def get_sku_list(req):
    with STATE.edit() as s:
        gift_list = lists(s).get(req.q("giftListId"))
        return ok(Items=gift_list["Items"]) if gift_list else fail("Lista %s não encontrada." % req.q("giftListId"))


def change_item(req, action):
    """Adds, removes or marks as bought a quantity of a SKU of a list; returns the reply."""
    sku, qty = req.q("sku"), quantity(req)
    if qty <= 0:
        return fail("Quantidade inválida: %s." % req.q("qty"))
    if sku not in product_codes(req):
        return fail("SKU %s não encontrado." % sku)
    with STATE.edit() as s:
        gift_list = lists(s).get(req.q("giftListId"))
        if gift_list is None:
            return fail("Lista %s não encontrada." % req.q("giftListId"))
        item = next((i for i in gift_list["Items"] if i["Sku"] == sku), None)
        if action == "add":
            if item is None:
                item = {"Sku": sku, "Quantity": 0, "PurchasedQuantity": 0}
                gift_list["Items"].append(item)
            item["Quantity"] += qty
            return ok()
        free = item["Quantity"] - item["PurchasedQuantity"] if item else 0
        if qty > free:
            return fail("A lista tem só %g unidade(s) do SKU %s por comprar." % (free, sku))
        if action == "remove":
            item["Quantity"] -= qty
            if item["Quantity"] <= 0:
                gift_list["Items"].remove(item)
        else:
            item["PurchasedQuantity"] += qty
    return ok()


@route("GET", "api/GiftList/AddItemGiftList")
def add_item(req):
    return change_item(req, "add")


@route("GET", "api/GiftList/RemoveItemGiftList")
def remove_item(req):
    return change_item(req, "remove")


@route("GET", "api/GiftList/SetSkuPurchased")
def set_sku_purchased(req):
    return change_item(req, "purchased")


# ---------------------------------------------------------------- customer records of the online store
@route("POST", "api/GiftList/AddCustomer")
def add_customer(req):
    body = req.json()
    if len(digits(body.get("Document"))) not in (11, 14) or "@" not in (body.get("Email") or ""):
        return fail("Informe um CPF/CNPJ e um e-mail válidos.")
    with STATE.edit() as s:
        d = data(s)
        if find_customer(d, document=body["Document"], email=body["Email"]):
            return fail("Cliente %s já cadastrado." % body["Document"])
        customer = dict({k: body.get(k) for k in ("Document", "Email", "FirstName", "LastName")},
                        Id="C%05d" % STATE.next_id("customer"), Addresses=[])
        d["customers"].append(customer)
    return ok(CustomerId=customer["Id"])


@route("POST", "api/GiftList/AddCustomerAddress")
def add_customer_address(req):
    with STATE.edit() as s:
        return save_address(data(s), None, req.json(), False)


@route("POST", "api/GiftList/ModifyCustomerAddress")
def modify_customer_address(req):
    with STATE.edit() as s:
        return save_address(data(s), None, req.json(), True)


@route("GET", "api/GiftList/GetCustomerByDocument")
def get_customer_by_document(req):
    with STATE.edit() as s:
        customer = find_customer(data(s), req.q("customerDocument"), req.q("customerEmail"), req.q("profileUserId"))
        return ok(Customer=customer_view(customer)) if customer else fail("Cliente não encontrado.")


@route("GET", "api/GiftList/GetCustomerAddress")
def get_customer_address(req):
    with STATE.edit() as s:
        customer = find_customer(data(s), req.q("customerDocument"), customer_id=req.q("vtexId"))
        return ok(Addresses=customer["Addresses"]) if customer else fail("Cliente não encontrado.")


@route("POST", "api/GiftList/ModifyCustomer")
def modify_customer(req):
    body = req.json()
    with STATE.edit() as s:
        d = data(s)
        customer = find_customer(d, customer_id=body.get("Id") or "")
        if customer is None:
            return fail("Cliente %s não encontrado." % body.get("Id"))
        other = find_customer(d, document=body.get("Document") or "", email=body.get("Email") or "")
        if other is not None and other is not customer:
            return fail("Documento ou e-mail já usado por outro cliente.")
        customer.update({k: body[k] for k in ("Document", "Email", "FirstName", "LastName") if body.get(k)})
    return ok()


@route("POST", "api/GiftList/GetProducts")
def get_products(req):
    skus = (req.json() or {}).get("Skus") or []
    rows = [r for r in master_rows("Product") if r.get("TenantId") == req.tenant_id and r["Code"] in skus]
    if not rows:
        return fail("Nenhum produto encontrado para os SKUs informados.")
    return ok(Products=rows)
