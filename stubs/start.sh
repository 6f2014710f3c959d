#!/usr/bin/env bash
# Starts the stand-ins in the background: the blob storage emulator (npm azurite, blob service
# only) and the stand-in of the central cloud service (cloud/server.py). Not the real services.
# Pids, logs and data go to $STUBS_RUN (default stubs/.run). Stop them with stop.sh.
# Env: CLOUD_PORT (5080), BLOB_PORT (10000), STUBS_RUN, CLOUD_SEED.
set -euo pipefail
HERE="$(cd "$(dirname "$0")" && pwd)"
RUN="${STUBS_RUN:-$HERE/.run}"
CLOUD_PORT="${CLOUD_PORT:-5080}"
BLOB_PORT="${BLOB_PORT:-10000}"
mkdir -p "$RUN/azurite" "$RUN/cloud"

running() { [ -f "$1" ] && kill -0 "$(cat "$1")" 2>/dev/null; }

wait_port() {  # port, name, log
  for _ in $(seq 1 100); do
    if (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; then return 0; fi
    sleep 0.2
  done
  echo "$2 did not open port $1; see $3" >&2
  return 1
}

if [ ! -x "$HERE/node_modules/.bin/azurite-blob" ]; then
  (cd "$HERE" && npm install --no-audit --no-fund --loglevel=error)
fi

if running "$RUN/azurite.pid"; then
  echo "blob emulator already running (pid $(cat "$RUN/azurite.pid"))"
else
  "$HERE/node_modules/.bin/azurite-blob" --blobHost 127.0.0.1 --blobPort "$BLOB_PORT" \
    --location "$RUN/azurite" --skipApiVersionCheck --loose --disableTelemetry >"$RUN/azurite.log" 2>&1 &
  echo $! >"$RUN/azurite.pid"
  wait_port "$BLOB_PORT" "blob emulator" "$RUN/azurite.log"
  echo "blob emulator on http://127.0.0.1:$BLOB_PORT/devstoreaccount1 (pid $(cat "$RUN/azurite.pid"))"
fi

if running "$RUN/cloud.pid"; then
  echo "cloud stand-in already running (pid $(cat "$RUN/cloud.pid"))"
else
  CLOUD_PORT="$CLOUD_PORT" CLOUD_DATA="${CLOUD_DATA:-$RUN/cloud}" \
    BLOB_ENDPOINT="http://127.0.0.1:$BLOB_PORT/devstoreaccount1" \
    python3 "$HERE/cloud/server.py" >"$RUN/cloud.log" 2>&1 &
  echo $! >"$RUN/cloud.pid"
  wait_port "$CLOUD_PORT" "cloud stand-in" "$RUN/cloud.log"
  echo "cloud stand-in on http://localhost:$CLOUD_PORT/ (pid $(cat "$RUN/cloud.pid"))"
fi
