#!/usr/bin/env bash
# Starts the ranking stand-in on a loopback port, then the game (host example) with http_proxy
# pointing at it, so the game's ranking URL stays as the code names it.
# Usage: bash start.sh [scene]   (commands on standard input; RANKING_PORT sets the port)
set -e
cd "$(dirname "$0")"
dotnet build host -v q -nologo >&2
dotnet build stubs/RankingServer -v q -nologo >&2
porta=${RANKING_PORT:-5087}
dotnet run --no-build --project stubs/RankingServer -- --urls "http://127.0.0.1:$porta" </dev/null >/dev/null 2>&1 &
servidor=$!
trap 'kill $servidor 2>/dev/null' EXIT
for _ in $(seq 100); do (exec 3<>"/dev/tcp/127.0.0.1/$porta") 2>/dev/null && break; sleep 0.2; done
http_proxy="http://127.0.0.1:$porta" dotnet run --no-build --project host -- "$@"
