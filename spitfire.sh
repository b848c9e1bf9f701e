#!/usr/bin/env bash
# Builds Spitfire. "start" serves it on 127.0.0.1 (MariaDB with schema and reference data, the visit service,
# the patient site and the kiosk example) until stopped with Ctrl+C; "test" serves it, runs every test and stops.
set -euo pipefail
cd "$(dirname "$0")"
root=$PWD
run=$root/.run
sites="8081:9081:002_SpitfireWcfServices/src/Spitfire.Wcf.Services 8083:9083:001_spitfire/Example 8082:9082:003_SpitfireMvcWebsite/src/Spitfire.Mvc.Website/Projects/Spitfire.Mvc.Website"

stop() {
  [ -f "$run/nginx.pid" ] && kill "$(cat "$run/nginx.pid")" 2>/dev/null || true
  for p in $(cat "$run"/*.fcgi.pid 2>/dev/null); do kill "$p" 2>/dev/null || true; done
  [ -f "$run/db.pid" ] && kill "$(cat "$run/db.pid")" 2>/dev/null || true
  rm -f "$run"/*.pid
}

start() {
  stop
  rm -rf "$run" && mkdir -p "$run/tmp"
  mariadb-install-db --user=root --datadir="$run/db" --auth-root-authentication-method=normal >"$run/db-install.log"
  mariadbd --user=root --datadir="$run/db" --socket="$run/db.sock" --port=3307 --bind-address=127.0.0.1 \
    --pid-file="$run/db.pid" >"$run/db.log" 2>&1 &
  for _ in $(seq 60); do mariadb-admin -S "$run/db.sock" ping >/dev/null 2>&1 && break; sleep 0.5; done
  db="mariadb -S $run/db.sock"
  $db -e "CREATE DATABASE spitfire CHARACTER SET utf8mb4; CREATE DATABASE activity CHARACTER SET utf8mb4;"
  $db spitfire <001_spitfire/sql/spitfire.sql
  $db spitfire <001_spitfire/sql/data.sql
  $db activity <001_spitfire/sql/activity.sql
  servers=""
  for site in $sites; do
    IFS=: read -r port fcgi dir <<<"$site"
    MONO_IOMAP=all fastcgi-mono-server4 /applications=/:"$root/$dir" /socket=tcp:127.0.0.1:"$fcgi" \
      >"$run/$port.log" 2>&1 &
    echo $! >"$run/$port.fcgi.pid"
    servers="$servers server { listen 127.0.0.1:$port; root $root/$dir; location / { fastcgi_pass 127.0.0.1:$fcgi;
      include /etc/nginx/fastcgi_params; fastcgi_param PATH_INFO \"\"; fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name; } }"
  done
  cat >"$run/nginx.conf" <<CONF
pid $run/nginx.pid; error_log $run/nginx.log; events {}
http { access_log off; client_body_temp_path $run/tmp; fastcgi_temp_path $run/tmp; proxy_temp_path $run/tmp;
  uwsgi_temp_path $run/tmp; scgi_temp_path $run/tmp; $servers }
CONF
  nginx -c "$run/nginx.conf"
  for site in $sites; do
    IFS=: read -r port fcgi dir <<<"$site"
    for _ in $(seq 120); do curl -s -o /dev/null "http://127.0.0.1:$port/" && break; sleep 0.5; done
  done
}

dotnet build Spitfire.slnx -nologo -v q
case "${1:-}" in
  start)
    trap stop EXIT
    start
    echo "MariaDB:        127.0.0.1:3307 (databases spitfire, activity)"
    echo "Visit service:  http://127.0.0.1:8081/VisitWcfService.svc"
    echo "Patient site:   http://127.0.0.1:8082/"
    echo "Kiosk example:  http://127.0.0.1:8083/"
    echo "Press Ctrl+C to stop."
    while true; do sleep 3600; done ;;
  test)
    trap stop EXIT
    start
    MONO_IOMAP=all dotnet test Spitfire.slnx --no-build -nologo ;;
  *) echo "usage: $0 start|test"; exit 2 ;;
esac
