# Stand-in for the central cloud service, NOT the real service: the api/fidelidade routes the POS
# reaches through the program (register a sale, evaluate campaigns, customer look-up, modify a sale)
# and the tenant's change-balance web service. Registered operations go to state["operations"]
# keyed "<storeCode>|<nsu>", where ConfirmaOperacao and CancelaOperacao (routes_fidelidade.py) find them.
from routes_fidelidade import _store_known
from server import STATE, iso, now, parse_time, route

CHANGE_BALANCE_PATH = "ws/fidelidade/ConfirmaSaldoTroca"   # the path the cloud hands out as UrlWebService


def _rows(req, table):
    with STATE.lock:
        for entry in STATE.data["masterData"]["tables"]:
            if entry["table"] == table:
                return [r for r in entry["rows"] if r.get("TenantId", req.tenant_id) == req.tenant_id]
    return []


def _in_force(row, when):
    return (parse_time(row.get("StartDate")) or when) <= when <= (parse_time(row.get("EndDate")) or when)


def _reply(ok, message="", **values):
    return dict(values, Result=ok, Message=message)


def _resultado(ok, message="", **values):
    """A ProcessaOperacaoResult: the loyalty fields beside the base ones."""
    return _reply(ok, message, Resultado=ok, Mensagem=message, **values)


def _points(program, body, document):
    """Customer points of the program rules: one per sale (CreditModel 1) or the loyalty value."""
    value = body.get("ValorCreditoFidelidade") or 0
    if not program or not document or not program.get("AllowCredit"):
        return 0
    points = 1 if program["CreditModel"] == 1 else int(value)
    sale_type = body.get("TipoVenda") or 1
    if sale_type == 1:
        return points if value >= program.get("CreditMinimum", 0) else 0
    if sale_type == 2 and not program.get("DebitOnReturn"):
        return 0
    return -points


@route("POST", "api/fidelidade/ProcessaOperacao")
def processa_operacao(req):
    body = req.json()
    store, document = body.get("CodigoLoja"), (body.get("DocumentoFidelidade") or "").strip()
    if not _store_known(req, store):
        return _resultado(False, "Loja %s nao encontrada." % store)
    if not body.get("NumeroOperacao"):
        return _resultado(False, "O numero da operacao e obrigatorio.")
    when = parse_time(body.get("DataHora")) or now()
    program = next((p for p in _rows(req, "LoyaltyProgram") if p["Target"] == 1 and _in_force(p, when)), None)
    debit = body.get("PontosResgateFidelidade") or 0
    with STATE.edit() as s:
        operations = s.setdefault("operations", {})
        if debit > 0:
            balance = sum(o.get("points", 0) - o.get("debit", 0) for o in operations.values()
                          if o.get("document") == document and o["status"] == "confirmada")
            if debit > balance:
                return _resultado(False, "Saldo de pontos insuficiente: %d." % balance, Nsu="")
        nsu = body.get("TransacaoAssociada") or "%09d" % STATE.next_id("nsu")
        points = _points(program, body, document)
        operations["%s|%s" % (store, nsu)] = {
            "storeCode": store, "nsu": nsu, "tenantId": req.tenant_id, "status": "pendente", "history": [],
            "document": document, "saleNumber": body["NumeroOperacao"], "saleType": body.get("TipoVenda") or 1,
            "value": body.get("ValorLiquido") or 0, "points": points, "debit": debit, "registeredAt": iso(now())}
    return _resultado(True, Nsu=nsu, PontosCreditados=points, ValorCreditado=0, MensagemCampanha="", Recibo="")


def _item_matches(rule, item, products):
    product = products.get(item.get("CodigoProduto")) or {}
    ncm = (item.get("Ncm") or "").replace(".", "")
    return ((not rule.get("ProductCode") or rule["ProductCode"] == item.get("CodigoProduto"))
            and (not rule.get("NcmCode") or rule["NcmCode"].replace(".", "") == ncm)
            and all(not rule.get(c) or rule[c] == product.get(c) for c in
                    ("Category1Id", "Category2Id", "Category3Id", "Category4Id", "Category5Id")))


@route("POST", "api/fidelidade/ConsultaCampanha")
def consulta_campanha(req):
    """Campaigns in force of the master data whose cart rules and minimums the basket meets."""
    body = req.json()
    items = body.get("Itens") or []
    when = parse_time(body.get("DataHora")) or now()
    products = {p["Code"]: p for p in _rows(req, "Product")}
    rules, discounts = _rows(req, "CampaignRuleShoppingCart"), _rows(req, "CampaignBenefitDiscount")
    activated = []
    for campaign in sorted(_rows(req, "Campaign"), key=lambda c: (c["PriorityOrder"], c["Id"])):
        if not _in_force(campaign, when):
            continue
        own = [r for r in rules if r["CampaignId"] == campaign["Id"]]
        kept = [i for i in items if not any(r["Exclude"] and _item_matches(r, i, products) for r in own)]
        met = [r for r in own if not r["Exclude"]
               and sum(i["Qtde"] for i in kept if _item_matches(r, i, products)) >= r["Quantity"]]
        required = [r for r in own if not r["Exclude"]]
        if required and (not met if campaign.get("ShoppingCartRuleOperator") == 2 else len(met) < len(required)):
            continue
        rule_items = [i for i in kept if any(_item_matches(r, i, products) for r in met)] if required else kept
        rule_value = sum(i["ValorLiquido"] for i in rule_items)
        qty = sum(i["Qtde"] for i in (rule_items if campaign.get("MinimumQtyUseRule") else items))
        value = rule_value if campaign.get("MinimumValueUseRule") else body.get("ValorLiquido") or 0
        if qty < campaign.get("MinimumQty", 0) or value < campaign.get("MinimumValue", 0):
            continue
        discount = next((d for d in discounts if d["CampaignId"] == campaign["Id"] and not d.get("CustomerDocument")), {})
        base = rule_value if campaign.get("BenefitOnShoppingCartOnly") or discount.get("DiscountOnProduct") else body.get("ValorLiquido") or 0
        percent = discount.get("DiscountPercent") or 0
        activated.append({"CodigoCampanha": campaign["Id"], "NomeCampanha": campaign["Name"], "Recibo": campaign.get("ReceiptText"),
                          "PercentualDesconto": percent,
                          "ValorDesconto": discount.get("DiscountValue") or round(base * percent / 100, 2),
                          "PontosFidelidadeAdicionar": 0})
    return _reply(True, Nsu=body.get("TransacaoAssociada") or "", CampanhasAtivadas=activated, CampanhasConflito=[],
                  CamposCadastro=[], CampanhasBrindeAdicionar=[])


@route("GET", "api/fidelidade/ConsultaCliente")
def consulta_cliente(req):
    document = req.q("documentoFidelidade").strip()
    customer = next((c for c in _rows(req, "CustomerLoyalty") if c["CustomerDocument"] == document), None)
    if customer is None:
        return _reply(False, "Cliente %s nao encontrado." % document, Id=0)
    return _reply(True, Id=customer["CustomerId"])


@route("POST", "api/fidelidade/ModifySale")
def modify_sale(req):
    body = req.json()
    key = "%s|%s" % (body.get("StoreCode"), body.get("TransactionNumber"))
    with STATE.edit() as s:
        op = s.setdefault("operations", {}).get(key)
        if op is None or op.get("tenantId") != req.tenant_id:
            return _reply(False, "Operacao %s nao encontrada." % body.get("TransactionNumber"))
        if op["status"] == "cancelada":
            return _reply(False, "Operacao %s ja cancelada." % op["nsu"])
        changes = {k: body[f] for k, f in (("saleNumber", "SaleNumber"), ("document", "CustomerDocument")) if body.get(f)}
        op.update(changes)
        op["history"].append(dict(changes, action="modificar", at=iso(now())))
    return _reply(True)


@route("POST", CHANGE_BALANCE_PATH, auth=False)
def confirma_saldo_troca(req):
    """The tenant's loyalty web service: confirms the change balance of an operation (resultado "0")."""
    dados = req.json().get("dados") or {}
    nsu = dados.get("identificador")
    with STATE.edit() as s:
        op = next((o for o in s.setdefault("operations", {}).values() if o["nsu"] == nsu), None)
        if op is None:
            return {"resultado": "1", "mensagem": "Operacao %s nao encontrada." % nsu}
        if not dados.get("valor_compra") or dados["valor_compra"] <= 0:
            return {"resultado": "2", "mensagem": "Valor de troca invalido."}
        op["changeBalance"] = {"document": dados.get("cpf_cliente"), "value": dados["valor_compra"], "at": iso(now())}
    return {"resultado": "0", "mensagem": "Saldo de troca de %.2f confirmado." % dados["valor_compra"]}
