#!/usr/bin/env bash
# Builds and starts the site on http://127.0.0.1:8080: the SQL Server stand-in on 127.0.0.1:1433
# (its data in .data, or in the folder given), mono-fastcgi-server4 on 127.0.0.1:9000 and nginx.
# "bash start.sh stop" stops what it started.
set -e
cd "$(dirname "$0")"
mkdir -p .data
for pid in .data/*.pid; do
  [ -f "$pid" ] && { kill "$(cat "$pid")" 2>/dev/null || true; rm -f "$pid"; }
done
[ "${1:-}" = stop ] && exit 0
dotnet build Sylatro.sln -nologo -v q
mono stubs/SqlServer/bin/Debug/net48/SqlServer.exe "${1:-.data}" Sylatro.BusinessLogic/src/BusinessEntities >.data/sql.log 2>&1 &
echo $! >.data/sql.pid
fastcgi-mono-server4 /applications=/:"$PWD"/SylatroWebServices/src/ /socket=tcp:127.0.0.1:9000 >.data/fastcgi.log 2>&1 &
echo $! >.data/fastcgi.pid
nginx -p "$PWD/" -c nginx.conf -e .data/nginx-error.log
# The first request starts the application (Global.asax builds the container).
curl -sS --retry 30 --retry-connrefused --retry-delay 1 http://127.0.0.1:8080/SylatroLibraryRest.svc/GetSystemDate >/dev/null
echo "Site on http://127.0.0.1:8080"
