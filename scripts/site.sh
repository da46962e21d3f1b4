#!/usr/bin/env bash
# Hosting helper: Mono's ASP.NET (fastcgi-mono-server4) behind nginx-light, both on 127.0.0.1.
# Source it (". scripts/site.sh") and call the functions, or run it: scripts/site.sh serve DIR [PORT].
#   site_deps              install the missing Debian packages (apt-get update once, only if needed)
#   site_free_port         print a free local TCP port
#   site_start DIR PORT    start the site DIR (web.config, bin/) on http://127.0.0.1:PORT/ and wait for it
#   site_stop              stop what site_start started and remove its temp dir
SITE_PKGS="mono-complete mono-fastcgi-server4 nginx-light python3-aiosmtpd"

site_deps() {
  local p miss=()
  for p in $SITE_PKGS; do
    dpkg-query -W -f='${Status}' "$p" 2>/dev/null | grep -q 'ok installed' || miss+=("$p")
  done
  [ ${#miss[@]} -eq 0 ] && return 0
  local sudo=; [ "$(id -u)" -ne 0 ] && sudo=sudo
  $sudo apt-get update -q && DEBIAN_FRONTEND=noninteractive $sudo apt-get install -y -q "${miss[@]}"
}

site_free_port() {  # let the kernel choose an unused port
  /usr/bin/python3 -c 'import socket; s=socket.socket(); s.bind(("127.0.0.1",0)); print(s.getsockname()[1])'
}

site_wait_port() {  # site_wait_port PORT SECONDS: wait until something listens on 127.0.0.1:PORT
  local i
  for ((i = 0; i <= $2 * 10; i++)); do
    (echo >"/dev/tcp/127.0.0.1/$1") 2>/dev/null && return 0
    [ "$2" -gt 0 ] && sleep 0.1
  done
  return 1
}

site_start() {
  local dir port fcgi
  dir=$(cd "$1" && pwd) || return 1
  port=${2:-8080}; fcgi=$(site_free_port)
  SITE_TMP=$(mktemp -d /tmp/site.XXXXXX)
  mkdir -p "$SITE_TMP/aspnet" "$SITE_TMP/mono"
  # Mono: ASP.NET temp files and shared data in the temp dir; IOMAP for backslash paths in the code.
  MONO_IOMAP=${MONO_IOMAP-all} MONO_SHARED_DIR="$SITE_TMP/mono" TMPDIR="$SITE_TMP/aspnet" \
    fastcgi-mono-server4 --applications="/:$dir" --socket="tcp:127.0.0.1:$fcgi" \
    --printlog --loglevels=Standard >"$SITE_TMP/mono.log" 2>&1 &
  SITE_MONO_PID=$!
  cat >"$SITE_TMP/nginx.conf" <<CONF
$([ "$(id -u)" -eq 0 ] && echo 'user root;')
worker_processes 1;
daemon off;
pid $SITE_TMP/nginx.pid;
error_log $SITE_TMP/error.log;
events { worker_connections 64; }
http {
  include /etc/nginx/mime.types;
  access_log $SITE_TMP/access.log;
  client_body_temp_path $SITE_TMP/body; fastcgi_temp_path $SITE_TMP/fastcgi;
  proxy_temp_path $SITE_TMP/proxy; uwsgi_temp_path $SITE_TMP/uwsgi; scgi_temp_path $SITE_TMP/scgi;
  client_max_body_size 20m;
  server {
    listen 127.0.0.1:$port;
    root $dir;
    charset utf-8;  # Mono leaves charset out of Content-Type; the pages are UTF-8
    # Mono serves App_Data/ and bin/ as plain files: keep them private as IIS does
    location ~* ^/(app_data|bin|app_code|obj)(/|$) { return 404; }
    location / {
      fastcgi_pass 127.0.0.1:$fcgi;
      fastcgi_param QUERY_STRING \$query_string;
      fastcgi_param REQUEST_METHOD \$request_method;
      fastcgi_param CONTENT_TYPE \$content_type;
      fastcgi_param CONTENT_LENGTH \$content_length;
      fastcgi_param SCRIPT_NAME \$fastcgi_script_name;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
      fastcgi_param REQUEST_URI \$request_uri;
      fastcgi_param DOCUMENT_URI \$document_uri;
      fastcgi_param DOCUMENT_ROOT \$document_root;
      fastcgi_param SERVER_PROTOCOL \$server_protocol;
      fastcgi_param GATEWAY_INTERFACE CGI/1.1;
      fastcgi_param SERVER_SOFTWARE nginx;
      fastcgi_param REMOTE_ADDR \$remote_addr;
      fastcgi_param REMOTE_PORT \$remote_port;
      fastcgi_param SERVER_ADDR \$server_addr;
      fastcgi_param SERVER_PORT \$server_port;
      fastcgi_param SERVER_NAME \$server_name;
      fastcgi_param HTTP_HOST \$http_host;
    }
  }
}
CONF
  nginx -p "$SITE_TMP" -e "$SITE_TMP/error.log" -c "$SITE_TMP/nginx.conf" &
  SITE_NGINX_PID=$!
  # ready when mono listens and nginx has written its pid (i.e. bound its port); fail if either died
  local i
  for ((i = 0; i < 300; i++)); do
    kill -0 "$SITE_MONO_PID" 2>/dev/null && kill -0 "$SITE_NGINX_PID" 2>/dev/null || break
    [ -s "$SITE_TMP/nginx.pid" ] && site_wait_port "$fcgi" 0 && site_wait_port "$port" 0 && return 0
    sleep 0.1
  done
  echo "site: failed to start on port $port" >&2; cat "$SITE_TMP/mono.log" "$SITE_TMP/error.log" >&2
  site_stop; return 1
}

site_stop() {
  [ -n "$SITE_NGINX_PID" ] && kill "$SITE_NGINX_PID" 2>/dev/null
  [ -n "$SITE_MONO_PID" ] && kill "$SITE_MONO_PID" 2>/dev/null
  wait $SITE_NGINX_PID $SITE_MONO_PID 2>/dev/null || true
  [ -n "$SITE_TMP" ] && rm -rf "$SITE_TMP"
  SITE_NGINX_PID= SITE_MONO_PID= SITE_TMP=
}

# Run as a command: scripts/site.sh deps | port | serve DIR [PORT]
if [ "${BASH_SOURCE[0]}" = "$0" ]; then
  case "$1" in
    deps) site_deps ;;
    port) site_free_port ;;
    serve) site_start "$2" "${3:-8080}" || exit 1
           trap 'site_stop; exit 0' INT TERM; trap site_stop EXIT
           echo "site: http://127.0.0.1:${3:-8080}/ (Ctrl-C stops)"; wait -n ;;  # until one of them ends
    *) echo "usage: $0 deps | port | serve DIR [PORT]" >&2; exit 2 ;;
  esac
fi
