#!/usr/bin/env bash
# Starts the program: builds if needed, starts the server replacement with its data file on port 80 of a free loopback
# address (127.0.0.2 upward), so that the pages the app builds from the host alone reach it too (where port 80 can't be
# bound: on a free port of 127.0.0.1, and those pages miss it), then the launcher (the phone's host side) with
# TALVATRO_SERVER_URL pointing the app at it; stops the server at exit.
# Usage: stubs/Android/Launcher/start.sh [data.json]   (commands on standard input; the app's log goes to $INSTALLAPP_LOG)
set -euo pipefail
root="$(cd "$(dirname "$0")/../../.." && pwd)"
data="$(realpath "${1:-$root/stubs/TalvatroServer/data.json}")"
log="${INSTALLAPP_LOG:-${TMPDIR:-/tmp}/installapp-launcher.log}"
export DOTNET_CLI_TELEMETRY_OPTOUT=1 DOTNET_NOLOGO=1
for p in stubs/TalvatroServer/TalvatroServer.csproj stubs/Android/Launcher/Launcher.csproj; do
    out="$(dotnet build "$root/$p" -v q --nologo -clp:NoSummary 2>&1)" || { echo "$out" >&2; exit 1; }
done
server= launcher=
trap 'kill $server $launcher 2>/dev/null; wait 2>/dev/null' EXIT
trap 'exit 130' INT TERM
# Starts the server on the address and port; done once the server itself logs that it listens there (another program
# answering there is not it); fails when it stops before (the port can't be bound, or another program took it).
serve() {
    dotnet "$root/stubs/TalvatroServer/bin/Debug/net10.0/TalvatroServer.dll" --urls "http://$1:$2" --data "$data" >"$log.server" 2>&1 &
    server=$!
    for _ in $(seq 300); do grep -qF "Now listening on: http://$1:$2" "$log.server" && return 0; kill -0 $server 2>/dev/null || return 1; sleep 0.1; done
    kill $server 2>/dev/null
    return 1
}
host=2
while true; do
    while [ $host -lt 255 ] && (echo >"/dev/tcp/127.0.0.$host/80") 2>/dev/null; do host=$((host + 1)); done
    [ $host -lt 255 ] && serve "127.0.0.$host" 80 2>/dev/null && url="http://127.0.0.$host" && break
    # Taken meanwhile: the next address; refused (no right to port 80 here): a free port of 127.0.0.1.
    [ $host -lt 255 ] && grep -qi "already in use" "$log.server" && host=$((host + 1)) && continue
    port=5055
    while (echo >"/dev/tcp/127.0.0.1/$port") 2>/dev/null; do port=$((port + 1)); done
    serve 127.0.0.1 $port || exit 1
    url="http://127.0.0.1:$port"
    echo "port 80 can't be bound here: pages the app builds from the host alone (sign-in, new job, images) miss the server" >&2
    break
done
echo "server replacement on $url (log $log.server); app log $log" >&2
TALVATRO_SERVER_URL="$url" dotnet "$root/stubs/Android/Launcher/bin/Debug/net10.0/Launcher.dll" "$data" <&0 2>"$log" &
launcher=$!
wait $launcher
