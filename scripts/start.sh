#!/usr/bin/env bash
# Builds src and serves the site at http://127.0.0.1:8080 (fastcgi-mono-server4 behind nginx) until stopped.
set -e
cd "$(dirname "$0")/.."
site="$(pwd)/src"
run=/tmp/dralatec-nginx
service postgresql start >/dev/null
dotnet build src -v q -nologo
mkdir -p "$run"
cat > "$run/nginx.conf" <<CONF
daemon off;
pid $run/nginx.pid;
error_log $run/error.log;
events {}
http {
    access_log $run/access.log;
    client_body_temp_path $run;
    client_max_body_size 10m;
    server {
        listen 127.0.0.1:8080;
        root $site;
        location / {
            fastcgi_pass 127.0.0.1:9000;
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
        }
    }
}
CONF
fastcgi-mono-server4 /applications=/:"$site"/ /socket=tcp:127.0.0.1:9000 &
trap 'kill $! 2>/dev/null' EXIT
nginx -c "$run/nginx.conf"
