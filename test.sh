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
email=ana$(date +%s%N)@teste
confere "cadastro anônimo vai ao login" "302 $url/$" "$(envia /Usuarios/Create -d Descricao=Ana -d Observacao=x -d IdPerfil=1 -d Email=$email -d Senha=abc)"
confere "cadastro sem senha fica no formulário" ' 200 $' "$(envia /Usuarios/Create -d Email=x$email -d Senha=)"
confere "cadastro anônimo grava perfil 2, senha cifrada e ativo" '^2|t|t$' \
  "$(banco "SELECT \"IdPerfil\", \"Senha\" NOT IN ('abc', ''), \"Ativo\" FROM \"Usuario\" WHERE \"Email\" = '$email'")"
confere "senha errada" 'Senha incorreta!!' "$(envia / -d usuario=$email -d senha=errada)"
confere "e-mail desconhecido no login" 'Usuario n&#227;o localizado' "$(envia / -d usuario=x$email -d senha=abc)"
confere "login vai à página inicial" "302 $url/Home/PaginaInicial$" "$(envia / -d usuario=$email -d senha=abc)"
confere "página inicial abre" '<a href="/Usuarios/Index">' "$(pagina /Home/PaginaInicial)"

confere "esqueci avisa o envio" "Sua senha foi enviada para o e-mail $email" "$(envia /Usuarios/Esqueci -d usuario=$email)"
mensagem=$(sed -n "/^To: $email\$/,/END MESSAGE/p" smtp.log)
confere "um e-mail Recuperar Senha com a senha" '^1 Sua senha de acesso é:abc$' \
  "$(grep -c '^Subject: Recuperar Senha$' <<< "$mensagem") $(sed '1,/^$/d;$d' <<< "$mensagem" | base64 -d)"
confere "esqueci com e-mail desconhecido" 'usuario n&#227;o localizado' "$(envia /Usuarios/Esqueci -d usuario=x$email)"

confere "lista só para Administrador" "^$url/ 302 $url/$" "$(curl -so /dev/null -w %{redirect_url} $url/Usuarios/Index)$(pagina /Usuarios/Index -o /dev/null)"
admin=bia$(date +%s%N)@teste
confere "cadastro logado vai à lista" "302 $url/Usuarios/Index$" "$(envia /Usuarios/Create -d Descricao=Bia -d Observacao=x -d IdPerfil=1 -d Email=$admin -d Senha=xyz)"
confere "perfil Usuario não cadastra Administrador" 'UPDATE 1' "$(banco "UPDATE \"Usuario\" SET \"IdPerfil\" = 1 WHERE \"Email\" = '$admin' AND \"IdPerfil\" = 2")"
envia / -d usuario=$admin -d senha=xyz > /dev/null
lista=$(pagina /Usuarios/Index | tr -d '\n ')
confere "lista mostra cada usuário com o perfil" "<td>$email</td><td>Usuario</td>.*<td>$admin</td><td>Administrador</td>" "$lista"
confere "lista tem todos os usuários" "^$(banco 'SELECT count(*) FROM "Usuario"')$" "$(grep -o 'Details/' <<< "$lista" | wc -l)"
id=$(banco "SELECT \"Id\" FROM \"Usuario\" WHERE \"Email\" = '$email'")
confere "detalhes do usuário" "<dd>Usuario</dd><dt>Email</dt><dd>$email</dd>" "$(pagina /Usuarios/Details/$id | tr -d '\n ')"
confere "detalhes sem id 400, id desconhecido 404" '400 404' "$(pagina /Usuarios/Details | tail -c 4)$(pagina /Usuarios/Details/0 | tail -c 4)"

confere "editar mostra a senha" 'name="Senha" type="text" value="abc"' "$(pagina /Usuarios/Edit/$id)"
confere "editar vai à lista" "302 $url/Usuarios/Index$" \
  "$(envia /Usuarios/Edit/$id -d Id=$id -d Descricao=Ana -d Observacao=x -d IdPerfil=2 -d Email=$email -d Senha=nova -d Ativo=false)"
confere "editar grava ativo" '^f$' "$(banco "SELECT \"Ativo\" FROM \"Usuario\" WHERE \"Id\" = $id")"
confere "login com a senha nova" "302 $url/Home/PaginaInicial$" "$(envia / -d usuario=$email -d senha=nova)"

envia / -d usuario=$admin -d senha=xyz > /dev/null
confere "excluir vai à lista" "302 $url/Usuarios/Index$" "$(envia /Usuarios/Delete/$id)"
confere "lista sem o excluído" '^0$' "$(pagina /Usuarios/Index | grep -c "$email")"

echo "$passed passed, $failed failed"
[ $failed = 0 ]
