# Stand-in for the central cloud service, NOT the real service: the token endpoint (POST Token),
# an OAuth password grant checked against the users of seed.json.
import json
import urllib.parse

from server import Reply, find_user, issue_token, route


def _form(text):
    """The program posts 'grant_type=password&username=..&password=..' unencoded, with a JSON
    content type; a JSON-quoted string is accepted as well. Returns (raw pairs, decoded pairs)."""
    text = text.strip()
    if text.startswith('"'):
        try:
            text = json.loads(text)
        except ValueError:
            pass
    raw = dict(part.split("=", 1) if "=" in part else (part, "") for part in text.split("&") if part)
    raw = {k.lower(): v for k, v in raw.items()}
    decoded = {k.lower(): v for k, v in urllib.parse.parse_qsl(text, keep_blank_values=True)}
    return raw, decoded


def _error(error, description):
    return Reply(400, {"error": error, "error_description": description})


@route("POST", "Token", auth=False)
def token(req):
    raw, decoded = _form(req.text())
    if raw.get("grant_type") != "password":
        return _error("unsupported_grant_type", "grant_type deve ser password.")
    for form in (raw, decoded):
        user = find_user(form.get("username"))
        if user and user["password"] == form.get("password"):
            break
    else:
        return _error("invalid_grant", "Usuário ou senha incorretos.")
    if not user.get("active", True):
        return _error("invalid_grant", "O usuário não está ativo.")
    return issue_token(user, user["tenantId"], req.headers.get("ClientId", ""))
