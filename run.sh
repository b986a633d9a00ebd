#!/bin/bash
# Builds devaplication and serves it on http://localhost:8080/ until stopped.
set -e
cd "$(dirname "$0")"
pacotes="mono-devel mono-fastcgi-server4 libmono-microsoft-web-infrastructure1.0-cil nginx-light postgresql python3-aiosmtpd"
dpkg -s $pacotes >/dev/null 2>&1 || { apt-get update; DEBIAN_FRONTEND=noninteractive apt-get install -y $pacotes; }
pg_ctlcluster 15 main status >/dev/null || pg_ctlcluster 15 main start
postgres() { runuser -u postgres -- "$@"; }
postgres psql -tAc "SELECT 1 FROM pg_roles WHERE rolname = 'devaplication'" | grep -q 1 ||
  postgres psql -c "CREATE ROLE devaplication LOGIN PASSWORD 'devaplication'"
if postgres createdb -O devaplication treinamento 2>/dev/null; then
  PGPASSWORD=devaplication psql -h localhost -U devaplication treinamento -f src/devaplication/App_Data/schema.sql
fi
dotnet build src/devaplication -nologo -v q
trap exit INT TERM
trap 'kill $(jobs -p) 2>/dev/null' EXIT
PYTHONUNBUFFERED=1 /usr/bin/aiosmtpd -n -l 127.0.0.1:2525 > smtp.log 2>&1 &
fastcgi-mono-server4 --applications=/:"$PWD/src/devaplication" --socket=tcp:127.0.0.1:9000 &
nginx -p "$PWD" -c nginx.conf -g 'daemon off;' &
wait
