#!/bin/bash
# Builds, creates web/App_Data/ixlelin.db from db/ixlelin.sql when it is missing, and serves the
# screen through fastcgi-mono-server4 and nginx on 127.0.0.1:8080 until stopped (Ctrl+C).
set -e
cd "$(dirname "$0")"
dotnet build src/Ixlelin.csproj -nologo -v q
mkdir -p web/App_Data .run/tmp
[ -f web/App_Data/ixlelin.db ] || sqlite3 web/App_Data/ixlelin.db < db/ixlelin.sql
fastcgi-mono-server4 /applications=/:"$PWD/web" /socket=tcp:127.0.0.1:9000 &
trap 'kill $! 2>/dev/null' EXIT
echo "Open http://127.0.0.1:8080/UID02122A.aspx?ZZLiveBlock=DEMO"
nginx -p "$PWD/" -c web/nginx.conf
