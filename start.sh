#!/usr/bin/env bash
# Starts the site on 127.0.0.1 (fastcgi-mono-server4 behind nginx) with the stand-ins of stubs/:
# the upstream SOAP service on 127.0.0.1:8091 and a mail receiver on 127.0.0.1:8025.
# usage: bash start.sh [SITE_ROOT:PORT ...]   (default src:8080); runs until stopped.
# What the stand-ins receive lands in $RUN_DIR (default .run): upstream.log (a JSON line a message) and mail.log.
set -eu
cd "$(dirname "$0")"
run=$(realpath -m "${RUN_DIR:-.run}")
mkdir -p "$run"
trap 'exit' INT TERM
trap 'kill $(jobs -p) 2>/dev/null' EXIT

python3 stubs/umg_soap_server.py 8091 "$run/upstream.log" &
python3 -u -m smtpd -n -c DebuggingServer 127.0.0.1:8025 >> "$run/mail.log" 2>/dev/null &

conf="$run/nginx.conf"
echo "pid $run/nginx.pid; error_log $run/nginx-error.log; events {} http { access_log off;
  client_body_temp_path $run/body; fastcgi_temp_path $run/fastcgi;" > "$conf"
for site in "${@:-src:8080}"; do
  root=$(realpath "${site%:*}")
  port=${site##*:}
  fcgi_port=$((port + 1000))
  # The settings' relative paths (App_Data/...) are read from the site root.
  (cd "$root" && MONO_IOMAP=all exec fastcgi-mono-server4 /applications=/:"$root" /socket=tcp:127.0.0.1:$fcgi_port) &
  echo "  server { listen 127.0.0.1:$port; root $root; location / { fastcgi_pass 127.0.0.1:$fcgi_port;
    include /etc/nginx/fastcgi_params; fastcgi_param PATH_INFO \"\";
    fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name; } }" >> "$conf"
done
echo "}" >> "$conf"
nginx -c "$conf" -g "daemon off;" &
wait
