# Stand-in for the central cloud service, NOT the real service: campaigns for the POS and the
# customer app (api/Campaign, api/mobileapp) and coupons (api/coupon). Campaigns are the
# master-data rows in force today; seed.json "campaign" says which are shown in the app and which
# are optional (a customer joins them: state["campaignCustomers"] campaign id -> documents), the
# daily discount limit per customer and the coupons of each campaign (reservations in
# state["coupons"]). The day's discounts are those of the customer's pre-sales (routes_presale).
from routes_product import fail, master_rows, ok
from server import SEED, STATE, iso, now, parse_time, route


def campaigns(tenant_id):
    """Campaigns in force, with their app flags."""
    today = now()
    found = []
    for c in master_rows("Campaign", tenant_id):
        start, end = parse_time(c.get("StartDate")), parse_time(c.get("EndDate"))
        if (start is None or start <= today) and (end is None or today <= end):
            found.append(dict(c, **SEED["campaign"]["app"].get(str(c["Id"]), {})))
    return found


def joined(campaign_id, document):
    with STATE.lock:
        return document in STATE.data.get("campaignCustomers", {}).get(str(campaign_id), [])


def eligible(campaign, document):
    return not campaign.get("Optional") or joined(campaign["Id"], document)


def info(c):
    return {"Id": c["Id"], "Name": c["Name"], "Description": c["Description"], "CommercialDescription": c["CommercialDescription"],
            "Optional": bool(c.get("Optional")), "StartDate": iso(parse_time(c["StartDate"])),
            "EndDate": iso(parse_time(c.get("EndDate"))), "CreationDate": iso(parse_time(c["CreationDate"]))}


@route("GET", "api/Campaign/GetCustomerDailyDiscountBalance")
def get_customer_daily_discount_balance(req):
    document = req.q("document")
    if not any(r["CustomerDocument"] == document for r in master_rows("CustomerLoyalty", req.tenant_id)):
        return fail("Cliente %s nao encontrado." % document)
    day = (parse_time(req.q("date")) or now()).date()
    with STATE.lock:
        used = sum(p["Discount"] + sum(i["Discount"] for i in p["Items"] if not i["Cancel"])
                   for p in STATE.data.get("presales", {}).values()
                   if p["tenantId"] == req.tenant_id and p["CustomerDocument"] == document and p["SaleState"] != 101
                   and parse_time(p["created"]).date() == day)
    return ok(Date=day.isoformat() + "T00:00:00", Balance=round(max(0, SEED["campaign"]["dailyDiscountLimit"] - used), 2))


@route("POST", "api/Campaign/AddCustomerToCampaignRuleList")
def add_customer_to_campaign_rule_list(req):
    body = req.json()
    document, ids = body.get("Document"), body.get("CampaignIds") or []
    if not document or not ids:
        return fail("Informe o documento do cliente e as campanhas.")
    optional = [c["Id"] for c in campaigns(req.tenant_id) if c.get("Optional")]
    refused = [str(i) for i in ids if i not in optional]
    if refused:
        return fail("Campanha(s) %s nao aceitam adesao." % ", ".join(refused))
    with STATE.edit() as s:
        for i in ids:
            members = s.setdefault("campaignCustomers", {}).setdefault(str(i), [])
            if document not in members:
                members.append(document)
    return ok()


@route("POST", "api/campaign/GetActiveCampaigns")
def get_active_campaigns(req):
    body = req.json()
    text, document = (body.get("Description") or "").upper(), body.get("Document")
    found = [info(c) for c in campaigns(req.tenant_id)
             if (not body.get("OnlyShowInApp") or c.get("ShowInApp")) and (not document or eligible(c, document))
             and text in (c["Name"] + " " + c["Description"]).upper()]
    offset, rows = body.get("Offset") or 0, body.get("Rows") or len(found)
    return ok(Campaigns=found[offset:offset + rows], TotalRows=len(found))


@route("GET", "api/mobileapp/CustomerEligibleCampaign")
def customer_eligible_campaign(req):
    document = req.q("document")
    return [{"CampaignId": c["Id"], "Name": c["Name"], "CommercialDescription": c["CommercialDescription"]}
            for c in campaigns(req.tenant_id) if document and eligible(c, document)]


@route("GET", "api/mobileapp/AvailableCampaignToCustomer")
def available_campaign_to_customer(req):
    document = req.q("document")
    if not document:
        return fail("Documento do cliente nao informado.")
    return ok(Campaigns=[info(c) for c in campaigns(req.tenant_id) if c.get("Optional") and not joined(c["Id"], document)])


@route("POST", "api/coupon/GetAndReserve")
def get_and_reserve(req):
    body = req.json()
    campaign, document = str(body.get("CampaignId") or 0), body.get("Document")
    coupons = SEED["campaign"]["coupons"].get(campaign) if int(campaign) in [c["Id"] for c in campaigns(req.tenant_id)] else None
    if not coupons or not document:
        return fail("Campanha %s sem cupons." % campaign if document else "Documento do cliente nao informado.")
    with STATE.edit() as s:
        reserved = s.setdefault("coupons", {}).setdefault(campaign, {})
        if document not in reserved:
            free = [c for c in coupons if c["Id"] not in [r["CampaignGroupingItemId"] for r in reserved.values()]]
            if not free:
                return fail("Nao ha cupons disponiveis para a campanha %s." % campaign)
            reserved[document] = {"CampaignGroupingItemId": free[0]["Id"], "Coupon": free[0]["Coupon"], "Pending": True,
                                  "CouponUsageControlId": STATE.next_id("couponUsage"), "ReservedAt": iso(now())}
        return ok(**reserved[document])
