#!/usr/bin/env bash
# Starts the game on this machine: builds it, starts the stand-in game server (127.0.0.1:12345) and the file host
# (python3's http.server on www/ at 127.0.0.1:12346) in the background, then the player; stops them when it ends.
# A server or file host that already answers on its port is used as it is.
set -e
cd "$(dirname "$0")/../.."
dotnet build stubs/FenvorixServer/FenvorixServer.csproj -nologo -v q
dotnet build stubs/UnityPlayer/UnityPlayer.csproj -nologo -v q
trap 'kill $(jobs -p) 2>/dev/null' EXIT
answers() { (: < /dev/tcp/127.0.0.1/$1) 2>/dev/null; }
if ! answers 12345; then dotnet stubs/FenvorixServer/bin/Debug/net10.0/FenvorixServer.dll 12345 & fi
if ! answers 12346; then python3 -m http.server 12346 --bind 127.0.0.1 --directory stubs/UnityPlayer/www & fi
for port in 12345 12346; do
	until answers $port; do sleep 0.1; done
done
dotnet stubs/UnityPlayer/bin/Debug/net10.0/UnityPlayer.dll http://127.0.0.1:12346
