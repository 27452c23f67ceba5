#!/bin/sh
# Serves this folder (the IxteLin web services site, its dlls built into bin/) at
# http://127.0.0.1:${PORT:-8068}/ : nginx in front of fastcgi-mono-server4 (on a unix socket),
# nginx's config, logs and the socket in a temp dir. Ctrl-C (or TERM) stops both.
set -e
SITE=$(cd "$(dirname "$0")" && pwd)
PORT=${PORT:-8068}
RUN=$(mktemp -d)
chmod 755 "$RUN"
# nginx's workers run as the user who runs this, so they can reach the socket.
[ "$(id -u)" = 0 ] && USER_LINE="user root root;" || USER_LINE=""
cat > "$RUN/nginx.conf" <<CONF
$USER_LINE
pid $RUN/nginx.pid;
error_log $RUN/error.log;
events {}
http {
  access_log $RUN/access.log;
  client_body_temp_path $RUN/body; fastcgi_temp_path $RUN/fastcgi; proxy_temp_path $RUN/proxy;
  uwsgi_temp_path $RUN/uwsgi; scgi_temp_path $RUN/scgi;
  server {
    listen 127.0.0.1:$PORT;
    root $SITE;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
      fastcgi_pass unix:$RUN/fastcgi.sock;
    }
  }
}
CONF
fastcgi-mono-server4 /applications=/:"$SITE" /socket=unix /filename="$RUN/fastcgi.sock" &
FCGI=$!
trap 'kill $FCGI 2>/dev/null; nginx -e "$RUN/error.log" -p "$RUN" -c "$RUN/nginx.conf" -s stop 2>/dev/null; rm -rf "$RUN"' EXIT
trap 'exit 0' INT TERM
nginx -e "$RUN/error.log" -p "$RUN" -c "$RUN/nginx.conf"
echo "IxteLin: http://127.0.0.1:$PORT/"
wait $FCGI
