#!/usr/bin/env bash
# Installs what the site needs (Mono, ASP.NET MVC 3 from Debian, nginx, PostgreSQL),
# starts PostgreSQL and creates the role and the site's and the tests' databases. Safe to run again.
set -e
export DEBIAN_FRONTEND=noninteractive
pkgs="mono-complete mono-fastcgi-server4 nginx-light postgresql libmono-system-web-mvc3.0-cil libmono-system-web-razor2.0-cil libmono-system-web-webpages2.0-cil libmono-system-web-webpages-razor2.0-cil libmono-system-web-http4.0-cil libmono-system-web-http-webhost4.0-cil libmono-microsoft-web-infrastructure1.0-cil"
if ! dpkg -s $pkgs >/dev/null 2>&1; then
    apt-get update -q
    apt-get install -y -q $pkgs
fi
service postgresql start
psql_admin() { su postgres -c "psql -v ON_ERROR_STOP=1 -tAc \"$1\""; }
[ "$(psql_admin "SELECT 1 FROM pg_roles WHERE rolname='dralatec'")" = 1 ] ||
    psql_admin "CREATE ROLE dralatec LOGIN PASSWORD 'dralatec'"
for db in dralatec dralatec_test; do
    [ "$(psql_admin "SELECT 1 FROM pg_database WHERE datname='$db'")" = 1 ] ||
        psql_admin "CREATE DATABASE $db OWNER dralatec"
done
