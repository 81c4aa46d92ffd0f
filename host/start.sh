#!/usr/bin/env bash
# Starts the game through host/: bash host/start.sh STEP...   (bash host/start.sh --stop-server stops the GameServer)
# Builds if needed, starts the GameServer on 127.0.0.1:$GAMESERVER_PORT (default 8642) unless it already answers
# (GAMESERVER_VERSION / GAMESERVER_NEWS / GAMESERVER_TESTER set its version, news and connection tester), and leaves it running for later runs.
# GAMESERVER=off starts none: with none answering, the game's requests fail as with its server down.
set -euo pipefail
prefs=$(realpath -m "${PLAYERPREFS_FILE:-./playerprefs.txt}")
cd "$(dirname "$0")/.."
port=${GAMESERVER_PORT:-8642}
pidfile=.gameserver.$port.pid

answers() { (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; }

if [[ ${1:-} == --stop-server ]]; then
	if [[ -f $pidfile ]] && kill "$(cat "$pidfile")" 2>/dev/null; then echo "GameServer stopped"; else echo "no GameServer started by this script"; fi
	rm -f "$pidfile"
	exit 0
fi

echo "building host/ (the first build takes a minute)..." >&2
if ! dotnet build host -nologo -v q >.build.log 2>&1; then grep -E "error|FAILED" .build.log >&2; exit 1; fi

if [[ ${GAMESERVER:-on} != off ]] && ! answers; then
	args=(--port "$port")
	[[ -n ${GAMESERVER_VERSION:-} ]] && args+=(--version "$GAMESERVER_VERSION")
	[[ -n ${GAMESERVER_NEWS:-} ]] && args+=(--news "$GAMESERVER_NEWS")
	[[ -n ${GAMESERVER_TESTER:-} ]] && args+=(--tester "$GAMESERVER_TESTER")
	nohup dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll "${args[@]}" >.gameserver.$port.log 2>&1 &
	echo $! >"$pidfile"
	for _ in $(seq 50); do answers && break; sleep 0.2; done
	answers || { echo "GameServer did not start (see .gameserver.$port.log)" >&2; exit 1; }
	echo "GameServer started on 127.0.0.1:$port (left running; stop it with: bash host/start.sh --stop-server)" >&2
fi

export http_proxy=http://127.0.0.1:$port
export PLAYERPREFS_FILE=$prefs
exec dotnet run --project host --no-build -- "$@"
