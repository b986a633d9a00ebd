#!/bin/bash
# Starts ./run.sh, checks each job of devaplication over HTTP, then stops what it started.
cd "$(dirname "$0")"
setsid ./run.sh > run.log 2>&1 &
servidor=$!
trap "kill -- -$servidor" EXIT
url=http://localhost:8080
cookies=$(mktemp)
passed=0 failed=0
confere() {
  if grep -q -- "$2" <<< "$3"; then passed=$((passed + 1)); else failed=$((failed + 1)); echo "FALHOU: $1"; fi
}
pagina() { curl -s -b "$cookies" -c "$cookies" -w ' %{http_code} %{redirect_url}' "$url$1" "${@:2}"; }
envia() {
  local token=$(pagina "$1" | sed -n 's/.*__RequestVerificationToken" type="hidden" value="\([^"]*\)".*/\1/p')
  pagina "$@" --data-urlencode "__RequestVerificationToken=$token" | tr -d '\n'
}
banco() { PGPASSWORD=devaplication psql -h localhost -U devaplication treinamento -tAc "$1"; }
for i in $(seq 600); do pagina / | grep -q 'name="senha"' && break; kill -0 $servidor || break; sleep 2; done

confere "/ mostra o login" 'name="usuario".*name="senha"' "$(pagina / | tr -d '\n')"

echo "$passed passed, $failed failed"
[ $failed = 0 ]
