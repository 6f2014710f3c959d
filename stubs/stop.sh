#!/usr/bin/env bash
# Stops the stand-ins started by start.sh, by the pids it wrote. Not the real services.
HERE="$(cd "$(dirname "$0")" && pwd)"
RUN="${STUBS_RUN:-$HERE/.run}"
for name in cloud azurite; do
  pidfile="$RUN/$name.pid"
  [ -f "$pidfile" ] || continue
  pid="$(cat "$pidfile")"
  if kill -0 "$pid" 2>/dev/null; then
    kill "$pid"
    for _ in $(seq 1 50); do kill -0 "$pid" 2>/dev/null || break; sleep 0.1; done
    kill -0 "$pid" 2>/dev/null && kill -9 "$pid"
    echo "stopped $name (pid $pid)"
  fi
  rm -f "$pidfile"
done
