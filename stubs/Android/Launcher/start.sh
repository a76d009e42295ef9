#!/usr/bin/env bash
# Starts the program: builds if needed, starts the server replacement on a free loopback port with its data file,
# then the launcher (the phone's host side) with TALVATRO_SERVER_URL pointing the app at it; stops the server at exit.
# Usage: stubs/Android/Launcher/start.sh [data.json]   (commands on standard input; the app's log goes to $INSTALLAPP_LOG)
set -euo pipefail
root="$(cd "$(dirname "$0")/../../.." && pwd)"
data="$(realpath "${1:-$root/stubs/TalvatroServer/data.json}")"
log="${INSTALLAPP_LOG:-${TMPDIR:-/tmp}/installapp-launcher.log}"
export DOTNET_CLI_TELEMETRY_OPTOUT=1 DOTNET_NOLOGO=1
for p in stubs/TalvatroServer/TalvatroServer.csproj stubs/Android/Launcher/Launcher.csproj; do
    out="$(dotnet build "$root/$p" -v q --nologo -clp:NoSummary 2>&1)" || { echo "$out" >&2; exit 1; }
done
port=5055
while (echo >"/dev/tcp/127.0.0.1/$port") 2>/dev/null; do port=$((port + 1)); done
dotnet "$root/stubs/TalvatroServer/bin/Debug/net10.0/TalvatroServer.dll" --urls "http://127.0.0.1:$port" --data "$data" >"$log.server" 2>&1 &
server=$! launcher=
trap 'kill $server $launcher 2>/dev/null; wait 2>/dev/null' EXIT
trap 'exit 130' INT TERM
for _ in $(seq 300); do (echo >"/dev/tcp/127.0.0.1/$port") 2>/dev/null && break; kill -0 $server || exit 1; sleep 0.1; done
echo "server replacement on http://127.0.0.1:$port (log $log.server); app log $log" >&2
TALVATRO_SERVER_URL="http://127.0.0.1:$port" dotnet "$root/stubs/Android/Launcher/bin/Debug/net10.0/Launcher.dll" "$data" <&0 2>"$log" &
launcher=$!
wait $launcher
