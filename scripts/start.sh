#!/bin/bash
# Builds the solution and serves the portal on http://127.0.0.1:$PORT/ (fastcgi-mono-server4 behind nginx).
# PORT (default 8080), WEBROOT (default the repo's web root), NOBUILD=1 skips the build.
REPO=$(cd "$(dirname "$0")/.." && pwd)
SRC="$REPO/CaldeRia.WebApplication/src"
PORT=${PORT:-8080}
WEBROOT=$(cd "${WEBROOT:-$SRC}" && pwd) || exit 1
FCGI_PORT=$((PORT + 1000))

if [ "$NOBUILD" != "1" ]; then
    (cd "$REPO" && dotnet build CaldeRia.slnx) || exit 1
    if [ "$WEBROOT" != "$SRC" ]; then
        mkdir -p "$WEBROOT/bin" && cp -r "$SRC/bin/." "$WEBROOT/bin/" || exit 1
    fi
fi

DB="$WEBROOT/App_Data/calderia.db"
if [ ! -f "$DB" ]; then
    cat "$WEBROOT/App_Data/schema.sql" "$WEBROOT/App_Data/seed.sql" | sqlite3 "$DB" || { rm -f "$DB"; exit 1; }
fi

RUN=$(mktemp -d /tmp/calderia-run.XXXXXX) || exit 1
chmod 755 "$RUN"
cat > "$RUN/nginx.conf" <<CONF
worker_processes 1;
daemon off;
pid $RUN/nginx.pid;
error_log $RUN/error.log;
events { worker_connections 256; }
http {
    access_log off;
    client_body_temp_path $RUN/body;
    fastcgi_temp_path $RUN/fastcgi;
    proxy_temp_path $RUN/proxy;
    uwsgi_temp_path $RUN/uwsgi;
    scgi_temp_path $RUN/scgi;
    server {
        listen 127.0.0.1:$PORT;
        root $WEBROOT;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_pass 127.0.0.1:$FCGI_PORT;
        }
    }
}
CONF

stop() {
    trap - EXIT INT TERM
    kill $NGINX_PID $MONO_PID 2>/dev/null
    wait
    rm -rf "$RUN"
}
trap stop EXIT
trap 'exit 0' INT TERM

export MONO_IOMAP=all
fastcgi-mono-server4 --applications=/:"$WEBROOT" --socket=tcp:127.0.0.1:$FCGI_PORT &
MONO_PID=$!
nginx -e "$RUN/error.log" -c "$RUN/nginx.conf" -p "$RUN" &
NGINX_PID=$!

for i in $(seq 1 300); do
    if [ "$(curl -s -o /dev/null -w '%{http_code}' "http://127.0.0.1:$PORT/default.aspx")" = "200" ]; then
        echo "CaldeRia portal: http://127.0.0.1:$PORT/"
        wait
        exit 0
    fi
    kill -0 "$MONO_PID" 2>/dev/null && kill -0 "$NGINX_PID" 2>/dev/null || { echo "a server stopped" >&2; exit 1; }
    sleep 1
done
echo "the home page did not answer" >&2
exit 1
