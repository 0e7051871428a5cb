#!/usr/bin/env bash
# Builds and serves the app on http://127.0.0.1:8080/ with the stand-in (stubs/) as both outside services.
set -e
cd "$(dirname "$0")"
dotnet build stubs && dotnet build src
cat > src/Local.config <<CONF
<appSettings>
  <add key="BackendApiUrl" value="http://127.0.0.1:5090/kashio-backend/api/Dashboard/" />
  <add key="DeudasApiUrl" value="http://127.0.0.1:5090/api/deudas/" />
</appSettings>
CONF
mono stubs/bin/Debug/net48/StandIn.exe 5090 & pids=$!
fastcgi-mono-server4 /applications=/:"$PWD/src" /socket=tcp:127.0.0.1:9000 & pids="$pids $!"
nginx -p "$PWD/" -c nginx.conf -e stderr & pids="$pids $!"
trap 'kill $pids 2>/dev/null' INT TERM EXIT
wait
