# Stand-in for the central cloud service, NOT the real service: the api/logging area.
from server import STATE, iso, now, route


@route("POST", "api/logging/WriteLog")
def write_log(req):
    """Stores the log line (last 1000 kept); answers a bare true."""
    body = req.json()
    STATE.add("logs", {"at": iso(now()), "clientId": req.client_id(), "userName": req.user["userName"],
                       "type": body.get("type", 0), "severity": body.get("severity", 0),
                       "description": body.get("description", "")}, limit=1000)
    return True
