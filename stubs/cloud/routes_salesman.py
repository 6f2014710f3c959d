# Stand-in for the central cloud service, NOT the real service: the salesman app area
# (api/SalesmanApp, api/Account/CheckConectaToken, api/Sale/GetBalanceCustomer).
# It answers from seed.json "salesmanApp" (salesmen and their hierarchy, sales, customers, activities,
# agenda, product prices and SKUs), the seed's masterData (stores, products, campaigns, loyalty) and
# what earlier calls stored in state["salesmanApp"]: saved customers, registered activities,
# operations, and the sales that ended operations make.
import copy
import datetime

from server import SEED, STATE, issue_token, iso, now, parse_time, route

APP = SEED.get("salesmanApp", {})


# ---------------------------------------------------------------- data
def _state():
    return STATE.data.setdefault("salesmanApp", {"customers": {}, "activities": [], "operations": {}, "sales": []})


def _table(req, name):
    with STATE.lock:
        for entry in STATE.data["masterData"]["tables"]:
            if entry["table"] == name:
                return [r for r in entry["rows"] if r.get("TenantId", req.tenant_id) == req.tenant_id]
    return []


def _at(days_ago, hour=0):
    return datetime.datetime.combine(now().date() - datetime.timedelta(days=days_ago), datetime.time(hour))


def _salesman(user_id):
    return next((s for s in APP.get("salesmen", []) if s["userId"] == user_id), None)


def _user(req, user_id=None):
    """The salesman asked for (userId), or the one of the token when 0; raises NotFound."""
    user_id = req.q_int("userId") if user_id is None else user_id
    if user_id:
        found = _salesman(user_id)
    else:
        found = next((s for s in APP.get("salesmen", []) if s.get("userName", "").lower() == req.user["userName"].lower()), None)
    if found is None:
        raise NotFound("Vendedor nao encontrado.")
    return found


def _team(user):
    """The user and everyone under them in the hierarchy."""
    team, queue = [], [user]
    while queue:
        s = queue.pop()
        team.append(s)
        queue += [x for x in APP.get("salesmen", []) if x.get("managerId") == s["userId"]]
    return team


def _store(req, code):
    return next((s for s in _table(req, "Store") if s["StoreCode"] == code), None)


def _product(req, code=None, id=None):
    return next((p for p in _table(req, "Product") if p["Code"] == code or p["Id"] == id), None)


def _price(code):
    return APP.get("products", {}).get(code, {}).get("price", 0)


def _sales(user_ids=None):
    """Seed sales dated from today plus the sales that ended operations made."""
    sales = [dict(s, date=_at(s["daysAgo"], s["hour"])) for s in APP.get("sales", [])]
    with STATE.lock:
        sales += [dict(s, date=parse_time(s["date"])) for s in _state()["sales"]]
    return [s for s in sales if user_ids is None or s["userId"] in user_ids]


def _total(sales):
    return round(sum(i["value"] for s in sales for i in s["items"]), 2)


def _customers():
    with STATE.lock:
        saved = copy.deepcopy(_state()["customers"])
    found = {c["Id"]: copy.deepcopy(c) for c in APP.get("customers", [])}
    found.update({int(k): v for k, v in saved.items()})
    return found


def _customer(id):
    found = _customers().get(id)
    if found is None:
        raise NotFound("Cliente nao encontrado.")
    return found


def _activities():
    seeded = [{"Id": a["id"], "CustomerId": a["customerId"], "TypeId": a["typeId"], "UserId": a["userId"],
               "DateTime": iso(_at(a["daysAgo"], 10)), "Description": a["description"]} for a in APP.get("activities", [])]
    with STATE.lock:
        return seeded + copy.deepcopy(_state()["activities"])


def _activity_type(id):
    return next((t for t in APP.get("activityTypes", []) if t["id"] == id), None)


def _detail(a, customers):
    customer, kind, user = customers.get(a["CustomerId"], {}), _activity_type(a["TypeId"]) or {}, _salesman(a["UserId"]) or {}
    phones = customer.get("Phones") or [{}]
    return {"Id": a["Id"], "Document": customer.get("Document"), "CustomerActivityTypeId": a["TypeId"],
            "CustomerActivityType": kind.get("description"), "CustomerActivityResponseTypeId": a.get("ResponseTypeId"),
            "Salesman": user.get("name"), "DateTime": a["DateTime"], "Description": a["Description"],
            "CustomerName": customer.get("CustomerName"), "PhoneNumber": phones[0].get("PhoneNumber"),
            "CustomerId": a["CustomerId"], "ActivityId": a.get("ActivityId") or 0}


class NotFound(Exception):
    """A business error: answered 200 with Result false and the message."""


def answers(verb, path):
    """@route that turns NotFound into {"Result": false, "Message": ...}."""
    def deco(fn):
        def handler(req):
            try:
                return fn(req)
            except NotFound as e:
                return {"Result": False, "Message": str(e)}
        return route(verb, path)(handler)
    return deco


# ---------------------------------------------------------------- dashboards
def _daily(req, sales, goal, days=7):
    rows = []
    for back in range(days - 1, -1, -1):
        day = [s for s in sales if s["date"].date() == _at(back).date()]
        if day:
            rows.append({"StoreName": (_store(req, day[0]["storeCode"]) or {}).get("StoreName"), "Date": iso(_at(back)),
                         "Sales": _total(day), "SalesQty": len(day), "Goal": goal})
    return rows


def _month(sales):
    start = now().date().replace(day=1)
    return [s for s in sales if s["date"].date() >= start]


def _ranking(req, sales):
    products = {}
    for s in sales:
        for i in s["items"]:
            p = products.setdefault(i["productCode"], {"Quantity": 0, "Sales": 0})
            p["Quantity"] += i["quantity"]
            p["Sales"] = round(p["Sales"] + i["value"], 2)
    rows = sorted(products.items(), key=lambda kv: -kv[1]["Sales"])
    return [dict(v, ProductId=(_product(req, k) or {}).get("Id", 0), ProductCode=k,
                 ProductDescription=(_product(req, k) or {}).get("Description"), Ranking=n + 1)
            for n, (k, v) in enumerate(rows)]


def _hierarchy(user):
    rows = []
    for s in APP.get("salesmen", []):
        if s.get("managerId") == user["userId"]:
            sales = _month(_sales([x["userId"] for x in _team(s)]))
            rows.append({"UserId": s["userId"], "Name": s["name"], "Sales": _total(sales), "SalesQty": len(sales),
                         "Goal": s["monthlyGoal"]})
    return {"UserHierarchyInfoTitle": "Equipe de %s" % user["name"], "HierarchyList": rows}


def _agenda(user):
    done = {a.get("ActivityId") for a in _activities() if a.get("ActivityId")}
    customers, hour = _customers(), now().hour
    rows = []
    for a in APP.get("agenda", []):
        if a["userId"] == user["userId"]:
            customer = customers.get(a["customerId"], {})
            status = 3 if a["id"] in done else 2 if a["hour"] <= hour else 1
            rows.append({"Id": a["id"], "CustomerId": a["customerId"], "CustomerName": customer.get("CustomerName"),
                         "PhoneNumber": ((customer.get("Phones") or [{}])[0]).get("PhoneNumber"),
                         "CustomerActivityTypeId": a["typeId"], "Description": a["description"],
                         "DateTime": iso(_at(0, a["hour"])), "Status": status})
    summary = {"DailyQuantity": len(rows), "Completed": sum(1 for r in rows if r["Status"] == 3), "Goal": user["activityGoal"]}
    return summary, rows


def _figures(req, user):
    """What both dashboards carry, over the sales of the user's team."""
    sales = _sales([s["userId"] for s in _team(user)])
    today, month = [s for s in sales if s["date"].date() == now().date()], _month(sales)
    before = sorted({s["date"].date() for s in sales if s["date"].date() < now().date()})
    peers = [s for s in APP.get("salesmen", []) if s["storeCode"] == user["storeCode"]]
    order = sorted(peers, key=lambda s: -_total(_month(_sales([s["userId"]]))))
    store = _store(req, user["storeCode"]) or {}
    tickets = len(month) or 1
    return {"Result": True,
            "Salesman": {"UserId": user["userId"], "SalesmanCode": user["code"], "SalesmanName": user["name"],
                         "StoreName": store.get("StoreName"), "Ranking": order.index(user) + 1},
            "UserLabel": user["name"],
            "CurrentDateSales": _total(today), "CurrentDateGoal": user["dailyGoal"],
            "LastDate": iso(datetime.datetime.combine(before[-1] if before else datetime.date(1900, 1, 1), datetime.time())),
            "LastDateSales": _total([s for s in sales if before and s["date"].date() == before[-1]]),
            "MonthToDateSales": _total(month), "MonthToDateGoal": user["monthlyGoal"],
            "SalesDays": len({s["date"].date() for s in month}),
            "SalesmanUPT": round(sum(i["quantity"] for s in month for i in s["items"]) / tickets, 2),
            "SalesmanATV": round(_total(month) / tickets, 2),
            "ActivitySummary": _agenda(user)[0]}


@answers("GET", "api/SalesmanApp/GetDashboardInfo")
def get_dashboard_info(req):
    user = _user(req)
    sales = _sales([s["userId"] for s in _team(user)])
    result = _figures(req, user)
    result.update(_hierarchy(user))
    result.update({"Sales": _daily(req, sales, user["dailyGoal"]),
                   "HourlySales": _hourly(req, sales), "ProductRanking": _ranking(req, _month(sales))})
    return result


@answers("GET", "api/SalesmanApp/GetDashboard")
def get_dashboard(req):
    user = _user(req)
    store = _store(req, user["storeCode"]) or {}
    result = _figures(req, user)
    result.update({"Job": user["job"], "EmployeeId": user["userId"], "StoreId": store.get("Id", 0),
                   "StoreCode": user["storeCode"], "StoreName": store.get("StoreName"),
                   "AllowPreSale": user["allowPreSale"], "AllowGiftList": user["allowGiftList"],
                   "SalesLastWeek": _daily(req, _sales([s["userId"] for s in _team(user)]), user["dailyGoal"])})
    return result


def _hourly(req, sales):
    hours = {}
    for s in sales:
        if s["date"].date() == now().date():
            hours.setdefault((s["storeCode"], s["date"].hour), []).append(s)
    return [{"StoreName": (_store(req, k[0]) or {}).get("StoreName"), "Hour": k[1], "Sales": _total(v)}
            for k, v in sorted(hours.items())]


@answers("GET", "api/SalesmanApp/GetSalesmanSales")
def get_salesman_sales(req):
    user = _user(req)
    sales = _sales([s["userId"] for s in _team(user)])
    return {"Result": True, "Sales": _daily(req, sales, user["dailyGoal"]), "HourlySales": _hourly(req, sales)}


@answers("GET", "api/SalesmanApp/GetHierarchySales")
def get_hierarchy_sales(req):
    return dict(_hierarchy(_user(req)), Result=True)


@answers("GET", "api/SalesmanApp/GetRankingProduct")
def get_ranking_product(req):
    user = _user(req)
    return {"Result": True, "ProductRanking": _ranking(req, _month(_sales([s["userId"] for s in _team(user)])))}


# ---------------------------------------------------------------- customers
def _active_campaigns(req):
    moment = now()
    return [c for c in _table(req, "Campaign")
            if (parse_time(c.get("StartDate")) or moment) <= moment <= (parse_time(c.get("EndDate")) or moment)]


def _eligible(req, customer):
    """Active campaigns of the loyalty programs the customer is enrolled in."""
    programs = {l["LoyaltyProgramId"] for l in _table(req, "CustomerLoyalty") if l["CustomerDocument"] == customer["Document"]}
    return [c for c in _active_campaigns(req) if c.get("LoyaltyProgramId") in programs]


def _campaign_info(c):
    return {"Id": c["Id"], "Name": c["Name"], "Description": c.get("Description"),
            "StartDate": iso(parse_time(c.get("StartDate"))), "EndDate": iso(parse_time(c.get("EndDate")))}


@answers("GET", "api/SalesmanApp/EnumStoreCampaign")
def enum_store_campaign(req):
    return {"Result": True, "Campaigns": [_campaign_info(c) for c in _active_campaigns(req)]}


@answers("GET", "api/SalesmanApp/SearchCustomer")
def search_customer(req):
    text, rows, page = req.q("searchText").strip().lower(), req.q_int("rows"), max(req.q_int("offset", 1), 1)
    found = []
    for c in sorted(_customers().values(), key=lambda c: c["CustomerName"] or ""):
        phones = [p.get("PhoneNumber") or "" for p in c.get("Phones") or []]
        if any(text in (v or "").lower() for v in [c["CustomerName"], c["Document"]] + phones):
            found.append({"Id": c["Id"], "Document": c["Document"], "CustomerName": c["CustomerName"],
                          "PhoneNumber": phones[0] if phones else None})
    if rows > 0:
        found = found[(page - 1) * rows:page * rows]
    return {"Result": True, "Customers": found}


@answers("GET", "api/SalesmanApp/GetCustomer")
def get_customer(req):
    customer = _customer(req.q_int("id"))
    since = parse_time(req.q("date"))
    sales = [s for s in _sales() if s.get("customerId") == customer["Id"]]
    shown = [s for s in sales if since is None or s["date"] >= since]
    loyalty = next((l for l in _table(req, "CustomerLoyalty") if l["CustomerDocument"] == customer["Document"]), None)
    preferred = _salesman(customer.get("PreferredSalesmanId")) or {}
    result = {k: v for k, v in customer.items() if k not in ("PreferredSalesmanId", "Points")}
    result.update({"Result": True, "PreferredSalesmanCode": preferred.get("code"), "PreferredSalesman": preferred.get("name"),
                   "CustomerATV": round(_total(sales) / len(sales), 2) if sales else 0,
                   "CustomerUPT": round(sum(i["quantity"] for s in sales for i in s["items"]) / len(sales), 2) if sales else 0,
                   "Campaigns": [_campaign_info(c) for c in _eligible(req, customer)],
                   "ProductRanking": _ranking(req, sales),
                   "Sales": [_customer_sale(req, s) for s in sorted(shown, key=lambda s: s["date"], reverse=True)]})
    if loyalty:
        program = next((p for p in _table(req, "LoyaltyProgram") if p["Id"] == loyalty["LoyaltyProgramId"]), {})
        points = customer.get("Points", 0)
        result["Loyalty"] = {"LoyaltyProgramId": program.get("Id"), "LoyaltyProgramName": program.get("Name"),
                             "CurrentBalance": points, "CurrentValue": points * program.get("RedeemParity", 1),
                             "AllowRedeem": bool(program.get("AllowRedeem"))}
    return result


def _customer_sale(req, s):
    items = [{"Sequence": n + 1, "ProductCode": i["productCode"],
              "ProductDescription": (_product(req, i["productCode"]) or {}).get("Description"),
              "Quantity": i["quantity"], "Value": i["value"]} for n, i in enumerate(s["items"])]
    return {"SaleId": s["id"], "DateTime": iso(s["date"]), "StoreName": (_store(req, s["storeCode"]) or {}).get("StoreName"),
            "SaleNumber": s["number"], "SalesmanName": (_salesman(s["userId"]) or {}).get("name"),
            "Quantity": int(sum(i["quantity"] for i in s["items"])), "Total": _total([s]), "Items": items}


@answers("POST", "api/SalesmanApp/SaveCustomer")
def save_customer(req):
    body = req.json()
    if not (body.get("Document") or "").strip():
        raise NotFound("Documento nao informado.")
    if not (body.get("CustomerName") or "").strip():
        raise NotFound("Nome nao informado.")
    customers = _customers()
    if any(c["Document"] == body["Document"] and c["Id"] != body.get("Id", 0) for c in customers.values()):
        raise NotFound("Ja existe cliente com o documento %s." % body["Document"])
    if body.get("Id"):
        old = _customer(body["Id"])
        body.update(PreferredSalesmanId=old.get("PreferredSalesmanId"), Points=old.get("Points", 0),
                    CreationDate=old.get("CreationDate"), ChangedDate=iso(now()))
    else:
        body.update(Id=max(customers) + 1 if customers else 1, PreferredSalesmanId=_user(req, 0)["userId"],
                    Points=0, CreationDate=iso(now()))
    with STATE.edit():
        _state()["customers"][str(body["Id"])] = body
    return {"Result": True, "Message": "Cliente %s salvo." % body["CustomerName"]}


@answers("GET", "api/SalesmanApp/GetElegibleCampaign")
def get_elegible_campaign(req):
    team = {s["userId"] for s in _team(_user(req, 0))}
    rows = [{"CampaignId": c["Id"], "CampaignName": c["Name"], "CustomerId": customer["Id"], "CustomerName": customer["CustomerName"]}
            for customer in _customers().values() if customer.get("PreferredSalesmanId") in team
            for c in _eligible(req, customer)]
    return {"Result": True, "EligibleCampaign": rows}


@answers("GET", "api/SalesmanApp/GetCustomerActivity")
def get_customer_activity(req):
    customer = _customer(req.q_int("id"))
    found = sorted((a for a in _activities() if a["CustomerId"] == customer["Id"]), key=lambda a: a["DateTime"], reverse=True)
    return {"Result": True, "CustomerId": customer["Id"], "Activities": [_detail(a, _customers()) for a in found[:2]]}


@answers("POST", "api/SalesmanApp/GetCustomerNotes")
def get_customer_notes(req):
    body = req.json()
    customer = _customer(body.get("CustomerId", 0))
    notes = sorted((a for a in _activities() if a["CustomerId"] == customer["Id"] and (_activity_type(a["TypeId"]) or {}).get("note")),
                   key=lambda a: a["DateTime"], reverse=True)
    total, offset, rows = len(notes), body.get("Offset", 0), body.get("Rows", 0)
    if rows > 0:
        notes = notes[offset:offset + rows]
    return {"Result": True, "CustomerId": customer["Id"], "TotalRows": total, "Notes": [_detail(a, _customers()) for a in notes]}


# ---------------------------------------------------------------- products
@answers("GET", "api/SalesmanApp/SearchProduct")
def search_product(req):
    text = req.q("searchText").strip().lower()
    return {"Result": True, "Products": [{"Id": p["Id"], "Description": p["Description"]} for p in _table(req, "Product")
                                         if text in p["Code"].lower() or text in (p["Description"] or "").lower()]}


@answers("GET", "api/SalesmanApp/GetProduct")
def get_product(req):
    product = _product(req, id=req.q_int("id"))
    if product is None:
        raise NotFound("Produto nao encontrado.")
    skus = APP.get("products", {}).get(product["Code"], {}).get("skus", [])
    used = {s["Variation1Id"] for s in skus} | {s["Variation2Id"] for s in skus}
    return {"Result": True, "Id": product["Id"], "Code": product["Code"], "Description": product["Description"],
            "Price": _price(product["Code"]), "Skus": skus, "Variations": [v for v in APP.get("variations", []) if v["Id"] in used]}


# ---------------------------------------------------------------- agenda
@answers("GET", "api/SalesmanApp/GetActivity")
def get_activity(req):
    summary, rows = _agenda(_user(req, 0))
    return {"Result": True, "ActivitySummary": summary, "Activities": rows}


@answers("GET", "api/SalesmanApp/GetCustomerActivityType")
def get_customer_activity_type(req):
    return {"Result": True, "CustomerActivityType": [{"Id": t["id"], "Description": t["description"]} for t in APP.get("activityTypes", [])]}


@answers("POST", "api/SalesmanApp/RegisterActivity")
def register_activity(req):
    body, user = req.json(), _user(req, 0)
    customer = _customer(body.get("CustomerId", 0))
    if _activity_type(body.get("CustomerActivityTypeId")) is None:
        raise NotFound("Tipo de atividade nao encontrado.")
    if body.get("ActivityId"):
        summary, rows = _agenda(user)
        entry = next((r for r in rows if r["Id"] == body["ActivityId"]), None)
        if entry is None:
            raise NotFound("Atividade %s nao esta na agenda." % body["ActivityId"])
        if entry["Status"] == 3:
            raise NotFound("Atividade %s ja concluida." % body["ActivityId"])
    activity = {"Id": 1000 + STATE.next_id("salesmanActivity"), "CustomerId": customer["Id"], "TypeId": body["CustomerActivityTypeId"],
                "ResponseTypeId": body.get("CustomerActivityResponseTypeId"), "UserId": user["userId"],
                "DateTime": iso(parse_time(body.get("DateTime")) or now()), "Description": body.get("Description"),
                "ActivityId": body.get("ActivityId")}
    with STATE.edit():
        _state()["activities"].append(activity)
    return {"Result": True, "Id": activity["Id"]}


@answers("GET", "api/SalesmanApp/SearchActivity")
def search_activity(req):
    user = _user(req, 0)
    start, end = parse_time(req.q("startDate")), parse_time(req.q("endDate"))
    if start is None or end is None or start > end:
        raise NotFound("Periodo invalido.")
    end += datetime.timedelta(days=1)
    found = sorted((a for a in _activities() if a["UserId"] == user["userId"] and start <= parse_time(a["DateTime"]) < end),
                   key=lambda a: a["DateTime"])
    customers = _customers()
    return {"Result": True, "SyncDate": iso(now()), "Activities": [_detail(a, customers) for a in found]}


# ---------------------------------------------------------------- operations
def _operation(body):
    with STATE.lock:
        op = copy.deepcopy(_state()["operations"].get(str(body.get("OperationId"))))
    if op is None:
        raise NotFound("Operacao nao encontrada.")
    if op["Ended"]:
        raise NotFound("Operacao %s ja finalizada." % op["OperationId"])
    return op


def _save_operation(op):
    with STATE.edit():
        _state()["operations"][str(op["OperationId"])] = op


@answers("POST", "api/SalesmanApp/StartOperation")
def start_operation(req):
    body, user = req.json(), _user(req, 0)
    store = body.get("StoreCode") or user["storeCode"]
    if _store(req, store) is None:
        raise NotFound("EstoqueNotDefinido: loja %s nao encontrada." % store)
    if body.get("CustomerId"):
        _customer(body["CustomerId"])
    op = {"OperationId": STATE.next_id("salesmanOperation"), "UserId": user["userId"], "StoreCode": store,
          "CustomerId": body.get("CustomerId"), "Items": [], "Ended": False}
    _save_operation(op)
    return {"Result": True, "OperationId": op["OperationId"], "Items": []}


@answers("POST", "api/SalesmanApp/EditOperationItem")
def edit_operation_item(req):
    body = req.json()
    op, kind, qty = _operation(body), body.get("EditOperationType"), body.get("Quantity", 0)
    item = next((i for i in op["Items"] if i["Sequence"] == body.get("Sequence")), None)
    if kind == 1:
        product = _product(req, body.get("ProductCode"))
        if product is None:
            raise NotFound("Produto %s nao encontrado." % body.get("ProductCode"))
        item = {"Sequence": max([i["Sequence"] for i in op["Items"]] or [0]) + 1, "ProductCode": product["Code"],
                "ProductDescription": product["Description"]}
        op["Items"].append(item)
    elif kind in (2, 3) and item is None:
        raise NotFound("Item %s nao encontrado na operacao." % body.get("Sequence"))
    elif kind == 3:
        op["Items"].remove(item)
    elif kind != 2:
        raise NotFound("Tipo de edicao invalido.")
    if kind in (1, 2):
        if qty <= 0:
            raise NotFound("Quantidade invalida.")
        item.update(Quantity=qty, Value=round(qty * _price(item["ProductCode"]), 2))
    _save_operation(op)
    return {"Result": True, "OperationId": op["OperationId"], "Items": op["Items"]}


# The program posts EndOperation to this path (GalritecServiceClient.EndOperation).
@answers("POST", "api/SalesmanApp/EndOperationResult")
def end_operation(req):
    op = _operation(req.json())
    if not op["Items"]:
        raise NotFound("Operacao %s sem itens." % op["OperationId"])
    op["Ended"] = True
    _save_operation(op)
    sale = {"id": 1000 + op["OperationId"], "userId": op["UserId"], "customerId": op["CustomerId"], "storeCode": op["StoreCode"],
            "number": "APP%d" % op["OperationId"], "date": iso(now()),
            "items": [{"productCode": i["ProductCode"], "quantity": i["Quantity"], "value": i["Value"]} for i in op["Items"]]}
    with STATE.edit():
        _state()["sales"].append(sale)
    return {"Result": True, "OperationId": op["OperationId"], "Items": op["Items"], "Total": _total([sale])}


@answers("GET", "api/SalesmanApp/GetConectaPermission")
def get_conecta_permission(req):
    user = _user(req, 0)
    return {"Result": True, "Job": user["job"], "AllowPreSale": user["allowPreSale"], "AllowGiftList": user["allowGiftList"]}


# ---------------------------------------------------------------- token and balance
@answers("GET", "api/Account/CheckConectaToken")
def check_conecta_token(req):
    with STATE.lock:
        info = copy.deepcopy(STATE.data["tokens"].get(req.q("token")))
    if not info or parse_time(info["expires"]) <= now():
        raise NotFound("Token invalido ou expirado.")
    user = next(u for u in SEED["users"] if u["userName"] == info["userName"])
    token = None if req.q_bool("firstAccess") else issue_token(user, info["tenantId"], info.get("clientId", ""))["access_token"]
    return {"Result": True, "UserName": user["userName"], "Token": token}


@answers("GET", "api/Sale/GetBalanceCustomer")
def get_balance_customer(req):
    if _store(req, req.q("storeCode")) is None:
        raise NotFound("Loja %s nao encontrada." % req.q("storeCode"))
    customer = next((c for c in _customers().values() if c["Document"] == req.q("document")), None)
    if customer is None:
        raise NotFound("Cliente nao encontrado.")
    loyalty = next((l for l in _table(req, "CustomerLoyalty") if l["CustomerDocument"] == customer["Document"]), None)
    program = next((p for p in _table(req, "LoyaltyProgram") if loyalty and p["Id"] == loyalty["LoyaltyProgramId"]), None)
    points = customer.get("Points", 0) if program else 0
    return {"Result": True, "Document": customer["Document"], "CustomerName": customer["CustomerName"] if req.q_bool("getCustomer") else None,
            "BalancePoints": points, "BalanceValue": points * program.get("RedeemParity", 1) if program else 0}
