# Stand-in for the central cloud service, NOT the real service: the api/Product area (product
# look-up and stock per store). Products and stores are the master-data rows, with the other
# stores of the network seeded for ecommerce; barcodes, prices, category level names and the
# starting stock per barcode come from seed.json "product". The stock is kept in state["inventory"] ("<barcodeId>|<storeCode>" ->
# quantity) so that what other routes take from it (a pre-sale sent to e-commerce) shows here.
from server import SEED, STATE, route

PRODUCT_FIELDS = ("Id", "Code", "Category1Id", "Category2Id", "Category3Id", "Category4Id", "Category5Id",
                  "Description", "DesignerCode", "TenantId")


def ok(**values):
    return dict(values, Result=True, Message="")


def fail(message):
    return {"Result": False, "Message": message}


def master_rows(table, tenant_id):
    with STATE.lock:
        for entry in STATE.data["masterData"]["tables"]:
            if entry["table"] == table:
                return [dict(r) for r in entry["rows"] if r.get("TenantId") == tenant_id]
    return []


def products(tenant_id):
    return [{k: r.get(k) for k in PRODUCT_FIELDS} for r in master_rows("Product", tenant_id)]


def stores(tenant_id):
    extra = [dict(r) for r in SEED.get("ecommerce", {}).get("stores", []) if r["TenantId"] == tenant_id]
    return master_rows("Store", tenant_id) + extra


def barcodes(tenant_id):
    ids = {p["Id"]: p for p in products(tenant_id)}
    return [dict(b, ProductCode=ids[b["ProductId"]]["Code"]) for b in SEED["product"]["barcodes"] if b["ProductId"] in ids]


def find_sku(tenant_id, sku):
    """A barcode by its code, or else the first barcode of the product with that code."""
    sku = (sku or "").strip().upper()
    found = [b for b in barcodes(tenant_id) if b["Barcode"] == sku] or \
            [b for b in barcodes(tenant_id) if b["ProductCode"].upper() == sku]
    return found[0] if found else None


def stock():
    """The stock, started from the seed on first use."""
    with STATE.edit() as s:
        if "inventory" not in s:
            s["inventory"] = {"%s|%s" % (r["BarcodeId"], r["StoreCode"]): r["Inventory"]
                              for r in SEED["product"]["inventory"]}
        return s["inventory"]


def inventory_rows(tenant_id, barcode_list, store_codes):
    quantities = stock()
    return [{"BarcodeId": b["Id"], "ProductCode": b["ProductCode"], "ProductBarcode": b["Barcode"],
             "Variation1": b["Variation1"], "Variation2": b["Variation2"], "StoreCode": code,
             "Inventory": quantities["%s|%s" % (b["Id"], code)]}
            for b in barcode_list for code in store_codes if "%s|%s" % (b["Id"], code) in quantities]


def _matches(product, words, tenant_id):
    codes = [b["Barcode"] for b in barcodes(tenant_id) if b["ProductId"] == product["Id"]]
    text = " ".join([product["Code"], product["Description"]] + codes).upper()
    return all(w in text for w in words)


@route("GET", "api/Product/GetProduct")
def get_product(req):
    items, tenant = products(req.tenant_id), req.tenant_id
    if req.q("code"):
        found = [p for p in items if p["Code"].upper() == req.q("code").strip().upper()]
    elif req.q_int("productId"):
        found = [p for p in items if p["Id"] == req.q_int("productId")]
    elif req.q_int("barcodeId") or req.q("barcode"):
        ids = [b["ProductId"] for b in barcodes(tenant) if b["Id"] == req.q_int("barcodeId") or b["Barcode"] == req.q("barcode")]
        found = [p for p in items if p["Id"] in ids]
    elif req.q("description"):
        words = req.q("description").upper().split()
        found = [p for p in items if all(w in p["Description"].upper() for w in words)][:req.q_int("numberLines", 20)]
    else:
        return fail("Informe o codigo, o codigo de barras ou a descricao do produto.")
    return ok(Products=found) if found else fail("Produto nao encontrado.")


@route("GET", "api/Product/SearchProduct")
def search_product(req):
    words = req.q("product").upper().split()
    if not words:
        return fail("Informe o texto da pesquisa.")
    found = [p for p in products(req.tenant_id) if _matches(p, words, req.tenant_id)]
    return ok(Products=found[:req.q_int("numberLines", 1)])


@route("GET", "api/Product/GetProductRelation")
def get_product_relation(req):
    items = products(req.tenant_id)
    product = next((p for p in items if p["Code"].upper() == req.q("product").strip().upper()), None)
    if product is None:
        return fail("Produto %s nao encontrado." % req.q("product"))
    related = [p for p in items if p["Id"] != product["Id"] and p["Category2Id"] == product["Category2Id"]]
    return ok(Products=related[:req.q_int("numberLines", 5)])


@route("GET", "api/Product/GetProductInventory")
def get_product_inventory(req):
    tenant = req.tenant_id
    if "barcodeid" not in req.query:
        # the stock of the asking store (StoreCode header), every barcode
        return ok(Inventories=inventory_rows(tenant, barcodes(tenant), [req.headers.get("StoreCode", "")]))
    barcode = [b for b in barcodes(tenant) if b["Id"] == req.q_int("barcodeId")]
    if not barcode:
        return fail("Codigo de barras %s nao encontrado." % req.q("barcodeId"))
    codes = [s["StoreCode"] for s in stores(tenant) if req.q_int("storeId") in (0, s["Id"])]
    if not codes:
        return fail("Loja %s nao encontrada." % req.q("storeId"))
    # GetEcommerceInventoryResult: one item per store
    return ok(Items=[{"ItemId": r["ProductBarcode"], "ProductCode": r["ProductCode"], "Quantity": r["Inventory"],
                      "Price": barcode[0]["Price"], "StoreCode": r["StoreCode"]} for r in inventory_rows(tenant, barcode, codes)])


@route("GET", "api/Product/GetTenantCategoryNameResult")
def get_tenant_category_name(req):
    names = SEED["product"]["categoryNames"].get(str(req.tenant_id))
    if not names:
        return fail("Categorias do tenant nao cadastradas.")
    return ok(**{"Category%dName" % (i + 1): name for i, name in enumerate(names)})


@route("GET", "api/Product/GetProductInventoryGrid")
def get_product_inventory_grid(req):
    tenant = req.tenant_id
    barcode = find_sku(tenant, req.q("codSku"))
    product_id = req.q_int("productId") or (barcode["ProductId"] if barcode else 0)
    grid = [b for b in barcodes(tenant) if b["ProductId"] == product_id]
    if not grid:
        return fail("Produto %s nao encontrado." % (req.q("codSku") or req.q("productId")))
    return ok(Inventories=inventory_rows(tenant, grid, [s["StoreCode"] for s in stores(tenant)]))
