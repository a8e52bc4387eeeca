#!/usr/bin/env bash
# Starts the university API replacement (stubs/server) on loopback and the phone (stubs/device)
# pointed at it through SELBEMEX_SERVIDOR. The app keeps its database in $HOME/Documents: a clean
# temporary HOME each time, or SELBEMEX_HOME to keep one between starts.
set -e
cd "$(dirname "$0")"
dotnet build stubs/server -nologo -v q >&2
dotnet build stubs/device -nologo -v q >&2
PORTA="${SELBEMEX_PORTA:-$(python3 -c 'import socket; s = socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')}"
export SELBEMEX_SERVIDOR="http://127.0.0.1:$PORTA"
echo "Servidor da universidade: $SELBEMEX_SERVIDOR" >&2
dotnet stubs/server/bin/Debug/net10.0/server.dll "$SELBEMEX_SERVIDOR" &
SERVIDOR=$!
trap 'kill $SERVIDOR 2>/dev/null' EXIT
until python3 -c "import socket; socket.create_connection(('127.0.0.1', $PORTA), 1)" 2>/dev/null; do sleep 0.2; done
export HOME="${SELBEMEX_HOME:-$(mktemp -d)}"
mkdir -p "$HOME/Documents"
dotnet stubs/device/bin/Debug/net10.0/device.dll
