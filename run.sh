#!/usr/bin/env bash
# Starts the stand-ins (stubs/start.sh: blob emulator and cloud stand-in), then the program under Mono, with the
# registry stand-in (stubs/registry) and, where no display is set, a virtual X display. The program's folder is
# src/bin/Debug/net48 (Galritec.db, logs and downloads land there). Stop the stand-ins with stubs/stop.sh.
set -euo pipefail
HERE="$(cd "$(dirname "$0")" && pwd)"
dotnet build "$HERE/src" -nologo -v q
bash "$HERE/stubs/start.sh"
export MONO_IOMAP=all MONO_REGISTRY_PATH="${STUBS_RUN:-$HERE/stubs/.run}/registry"
rm -rf "$MONO_REGISTRY_PATH" && cp -r "$HERE/stubs/registry" "$MONO_REGISTRY_PATH"
cd "$HERE/src/bin/Debug/net48"
if [ -n "${DISPLAY:-}" ]; then exec mono Galritec.Client.exe; else exec xvfb-run -a mono Galritec.Client.exe; fi
