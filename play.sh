#!/usr/bin/env bash
# Starts the game: builds if needed, runs the time-service stand-in (stubs/TimeServer) on a free
# loopback port as the HTTP proxy, then the player (commands on stdin); stops the server at exit.
set -e
cd "$(dirname "$0")"
out=player/bin/Debug/net10.0
server=stubs/TimeServer/bin/Debug/net10.0/TimeServer.dll
stamp=$out/.built
if [ ! -f "$stamp" ] || [ -n "$(find src stubs player -path '*/bin' -prune -o -path '*/obj' -prune -o -type f -newer "$stamp" -print -quit)" ]; then
  for p in player/Player.csproj stubs/TimeServer; do
    log=$(dotnet build "$p" -nologo -v q 2>&1) || { echo "$log" | grep -E "error" >&2; exit 1; }
  done
  touch "$stamp"
fi
portfile=$(mktemp)
dotnet "$server" >"$portfile" &
pid=$!
trap 'kill $pid 2>/dev/null; rm -f "$portfile"' EXIT
until [ -s "$portfile" ]; do kill -0 $pid || exit 1; sleep 0.1; done
export http_proxy="http://127.0.0.1:$(head -n1 "$portfile")" GAME_DATA_DIR="${GAME_DATA_DIR:-$HOME/.fitness-game}"
unset no_proxy NO_PROXY
dotnet "$out/Player.dll"
