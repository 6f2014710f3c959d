# Stand-in for the internet probe that the program makes before it reports a failed call (App.config
# InternetProbeUrl): an empty 204 answer, as the real probe gives when the machine reaches the internet.
from server import Reply, route


@route("HEAD", "generate_204", auth=False)
def generate_204(req):
    return Reply(204, b"")
