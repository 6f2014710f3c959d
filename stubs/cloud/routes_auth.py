# Stand-in for the central cloud service, NOT the real service: the token endpoint (POST Token),
# an OAuth password grant checked against the users of seed.json.
import urllib.parse

from server import Reply, find_user, issue_token, route


def _form(text):
    """The program posts 'grant_type=password&username=..&password=..' as an encoded form."""
    return {k.lower(): v for k, v in urllib.parse.parse_qsl(text.strip(), keep_blank_values=True)}


def _error(error, description):
    return Reply(400, {"error": error, "error_description": description})


@route("POST", "Token", auth=False)
def token(req):
    form = _form(req.text())
    if form.get("grant_type") != "password":
        return _error("unsupported_grant_type", "grant_type deve ser password.")
    user = find_user(form.get("username"))
    if not user or user["password"] != form.get("password"):
        return _error("invalid_grant", "Usuário ou senha incorretos.")
    if not user.get("active", True):
        return _error("invalid_grant", "O usuário não está ativo.")
    return issue_token(user, user["tenantId"], req.headers.get("ClientId", ""))
