# Stand-in for the partner's e-commerce SOAP services that the proxies in src/Partner/RennoDex call, NOT the
# real services: a small loopback HTTP server for examples and tests. It answers getOrderById,
# getOrdersByStoreOmniChannel, updateOrderState(V2), CancelaPedido, getProduct, getSku, getShippingMethods(V2) and
# getStoresByState under the paths the proxies build, with SOAP 1.1 envelopes (RPC/encoded; CancelaPedido
# document/literal) computed from the request, from seed.json and from the order states earlier calls set.
# An unknown order or SKU answers a SOAP fault.
# Env: PARTNER_PORT (default 5087), PARTNER_SEED (default seed.json beside this file).
import datetime
import json
import math
import os
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from xml.etree import ElementTree
from xml.sax.saxutils import escape

HERE = os.path.dirname(os.path.abspath(__file__))
SEED = json.load(open(os.environ.get("PARTNER_SEED") or os.path.join(HERE, "seed.json"), encoding="utf-8"))
STATES = {}  # orderId -> state set by updateOrderState(V2) or CancelaPedido
NS = "http://www.atg.com/"  # the namespaces the proxies declare
PREFIXES = {"ws": NS + "webservices", "ord": NS + "com.ixmeto.galritec.info.order",
            "res": NS + "com.ixmeto.galritec.info.result", "cat": NS + "com.ixmeto.galritec.info.catalog",
            "exp": NS + "com.ixmeto.epub.exports.info.order"}


def enc(tag, value):
    """SOAP-encoded element: strings, booleans, None, dicts with '_t' (their xsi:type), lists of such dicts."""
    if value is None or value == []:
        return '<%s xsi:nil="true"/>' % tag
    if isinstance(value, bool):
        return '<%s xsi:type="xsd:boolean">%s</%s>' % (tag, str(value).lower(), tag)
    if isinstance(value, list):
        items = "".join(enc("item", v) for v in value)
        return '<%s xsi:type="soapenc:Array" soapenc:arrayType="%s[%d]">%s</%s>' % (tag, value[0]["_t"], len(value), items, tag)
    if isinstance(value, dict):
        body = "".join(enc(k, v) for k, v in value.items() if k != "_t")
        return '<%s xsi:type="%s">%s</%s>' % (tag, value["_t"], body, tag)
    return '<%s xsi:type="xsd:string">%s</%s>' % (tag, escape(str(value)), tag)


def envelope(body, encoded=True):
    names = "".join(' xmlns:%s="%s"' % p for p in PREFIXES.items())
    style = ' soap:encodingStyle="http://schemas.xmlsoap.org/soap/encoding/"' if encoded else ""
    return ('<?xml version="1.0" encoding="utf-8"?><soap:Envelope xmlns:soap="http://schemas.xmlsoap.org/soap/envelope/"'
            ' xmlns:soapenc="http://schemas.xmlsoap.org/soap/encoding/" xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance"'
            ' xmlns:xsd="http://www.w3.org/2001/XMLSchema"%s><soap:Body%s>%s</soap:Body></soap:Envelope>' % (names, style, body))


def order(order_id):
    seed = SEED["orders"][order_id]
    return seed, STATES.get(order_id, seed["state"])


def get_sku(skuId):
    s = SEED["skus"][skuId]
    return dict(_t="cat:SkuInfo", skuId=skuId, **{k: s[k] for k in ("displayName", "value", "weight", "stockLevel", "reservedStock")})


def get_order_by_id(orderId, siteId):
    seed, state = order(orderId)
    items = [{"_t": "exp:CommerceItemInfo", "commerceItemId": "%s-%d" % (orderId, n + 1), "skuId": i["skuId"],
              "quantity": i["quantity"], "amount": "%.2f" % (float(SEED["skus"][i["skuId"]]["value"]) * int(i["quantity"]))}
             for n, i in enumerate(seed["items"])]
    return {"_t": "exp:OrderInfo", "orderId": orderId, "siteId": seed["siteId"], "state": state, "nameCustom": seed["name"],
            "emailCustom": seed["email"], "creationDate": seed["created"], "commerceItems": items}


def get_orders_by_store(state, siteId, email):
    found = [get_order_by_id(i, siteId) for i, o in SEED["orders"].items() if o["storeEmail"] == email and order(i)[1] == state]
    return {"_t": "res:GetOrdersResultInfo", "ordersInfo": found, "success": True}


def update_order_state(orderId, state, siteId):
    order(orderId)
    STATES[orderId] = state


def update_order_state_v2(orderInfo):
    update_order_state(orderInfo["orderId"], orderInfo["state"], orderInfo["siteId"])
    return dict(orderInfo, _t="exp:OrderResultInfo", success=True)


def cancela_pedido(orderId, state, siteId):
    before = order(orderId)[1]
    done = before in SEED["cancelable"]
    if done:
        STATES[orderId] = state
    answer = "Pedido cancelado." if done else "Pedido no estado %s nao pode ser cancelado." % before
    fields = [("Pedido", orderId), ("StatusSolicitado", state), ("Site", siteId), ("CancelamentoEfetuado", int(done)), ("Resposta", answer)]
    return "".join("<%s>%s</%s>" % (k, escape(str(v)), k) for k, v in fields)


def get_product(productId):
    p = SEED["products"].get(productId)
    if p is None:
        errors = [{"_t": "cat:ErrorInfo", "id": "PRODUCT_NOT_FOUND", "message": "Produto %s nao encontrado." % productId}]
        return {"_t": "cat:ProductInfo", "productId": productId, "errorInfo": errors}
    return {"_t": "cat:ProductInfo", "productId": productId, "displayName": p["displayName"], "skuInfo": [get_sku(s) for s in p["skus"]]}


def get_shipping_methods(cep, weight, siteId):
    """One method per seed rate: price by started kilogram, one more day per region digit of the zip code."""
    kilos = math.ceil(float(weight.replace(",", ".")))
    days = lambda r: r["days"] + int(cep[0])
    methods = [{"_t": "ord:ShippingMethodInfo", "method": r["method"], "value": "%.2f" % (r["base"] + r["perKg"] * kilos),
                "deliveryTime": str(days(r)), "deliveryDate": str(datetime.date.today() + datetime.timedelta(days(r)))}
               for r in SEED["shipping"]]
    return {"_t": "res:ShippingMethodResultInfo", "shippingMethods": methods, "success": True}


def get_stores_by_state(state, siteId):
    stores = [dict(s, _t="ord:InStorePickupInfo") for s in SEED["stores"] if s["state"] == state.upper()]
    errors = [] if stores else [{"_t": "res:ErrorInfo", "id": "NO_STORES", "message": "Nenhuma loja em %s." % state}]
    return {"_t": "res:InStorePickupResultInfo", "inStorePickups": stores, "errors": errors, "success": bool(stores)}


# last path segment of the proxy's URL (lower case) -> handler of its web method
METHODS = {"getorderbyid": get_order_by_id, "getordersbystoreomnichannel": get_orders_by_store,
           "updateorderstate": update_order_state, "updateorderstatev2": update_order_state_v2,
           "cancelamentopedidov2.asmx": cancela_pedido, "getproduct": get_product, "getsku": get_sku,
           "getshippingmethods": get_shipping_methods, "getstoresbystate": get_stores_by_state}


def local(tag):
    return tag.rsplit("}", 1)[-1]


def parse(body):
    """(operation name, {parameter: text or dict}) of a SOAP request; follows encoded href="#id" references."""
    root = ElementTree.fromstring(body)
    soap_body = next(e for e in root if local(e.tag) == "Body")
    refs = {e.get("id"): e for e in soap_body.iter() if e.get("id")}
    value = lambda e: value(refs[e.get("href")[1:]]) if e.get("href") else ({local(c.tag): value(c) for c in e} if len(e) else e.text or "")
    call = soap_body[0]
    return local(call.tag), {local(p.tag): value(p) for p in call}


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length") or 0))
        status = 200
        try:
            name, args = parse(body)
            handler = METHODS[self.path.rstrip("/").rsplit("/", 1)[-1].lower()]
            result = handler(**args)
            if handler is cancela_pedido:
                reply = envelope('<%sResponse xmlns="http://tempuri.org/"><%sResult>%s</%sResult></%sResponse>'
                                 % (name, name, result, name, name), encoded=False)
            else:
                reply = envelope('<ws:%sResponse>%s</ws:%sResponse>' % (name, enc("return", result) if result else "", name))
        except (KeyError, StopIteration, ValueError, TypeError, ElementTree.ParseError) as e:
            status = 500
            reply = envelope('<soap:Fault><faultcode>soap:Client</faultcode><faultstring>%s</faultstring><detail/></soap:Fault>'
                             % escape("%s: %s" % (type(e).__name__, e)), encoded=False)
        data = reply.encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", "text/xml; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


if __name__ == "__main__":
    port = int(os.environ.get("PARTNER_PORT", "5087"))
    sys.stderr.write("partner stand-in on http://127.0.0.1:%d/\n" % port)
    ThreadingHTTPServer(("127.0.0.1", port), Handler).serve_forever()
