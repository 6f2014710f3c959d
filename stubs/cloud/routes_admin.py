# Stand-in for the central cloud service, NOT the real service: routes for testers (no token,
# loopback only). They are not part of the real service.
#   GET  _admin/state       everything stored (tokens counted, not shown)
#   POST _admin/settings    {"clientId": "...", "<field>": value...} sets settings values and
#                           queues commands for that client (no clientId: '*', answered to the
#                           first client that asks); a command sent as false or "" is withdrawn
#   POST _admin/masterdata  {"tables": [{"table": "Product", "rows": [...]}]} adds or replaces rows
#                           (matched by Id) and raises the master-data version, so CheckSync says 1
#   POST _admin/reset       back to the seed
import copy

import syncdata
from server import COMMANDS, STATE, BadRequest, Reply, route, split_settings


@route("GET", "_admin/state", auth=False)
def admin_state(req):
    state = STATE.read()
    state["tokens"] = len(state["tokens"])
    return state


@route("POST", "_admin/settings", auth=False)
def admin_settings(req):
    body = req.json()
    client = str(body.pop("clientId", "") or "*")
    values, commands = split_settings(body)
    with STATE.edit() as s:
        s["settings"].setdefault(client, {}).update(values)
        pending = s["commands"].setdefault(client, {})
        pending.update(commands)
        for name in [k for k in body if k in COMMANDS and not body[k]]:   # false / "" withdraws one
            pending.pop(name, None)
        return {"clientId": client, "settings": s["settings"][client], "commands": s["commands"][client]}


@route("POST", "_admin/masterdata", auth=False)
def admin_masterdata(req):
    body = req.json()
    with STATE.edit() as s:
        master = copy.deepcopy(s["masterData"])
        for entry in body.get("tables", []):
            target = next((t for t in master["tables"] if t["table"] == entry.get("table")), None)
            if target is None:
                target = {"table": entry.get("table"), "rows": []}
                master["tables"].append(target)
            for row in entry.get("rows", []):
                target["rows"] = [r for r in target["rows"] if "Id" not in row or r.get("Id") != row["Id"]] + [row]
        master["version"] += 1
        try:
            syncdata.validate(master)
        except (ValueError, TypeError, KeyError) as e:
            raise BadRequest(str(e))
        s["masterData"] = master
        return {"version": master["version"]}


@route("POST", "_admin/reset", auth=False)
def admin_reset(req):
    STATE.reset()
    return Reply(200, {"reset": True})
