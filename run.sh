#!/usr/bin/env bash
# bash run.sh test   installs what is missing, builds, starts MariaDB and the mail sink, runs the tests
# bash run.sh start  the same services, then the site on http://127.0.0.1/ (port 80, where the mailed links lead; fastcgi-mono-server4 behind nginx)
set -euo pipefail
cd "$(dirname "$0")"
top=$PWD
web=$top/src
run=$top/.run
export MONO_IOMAP=all
mkdir -p "$run"

need=()
for p in mono-complete mono-fastcgi-server4 nginx-light mariadb-server mariadb-client python3-aiosmtpd; do
  dpkg -s "$p" >/dev/null 2>&1 || need+=("$p")
done
if [ ${#need[@]} -gt 0 ]; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y "${need[@]}"
fi

# MariaDB as a user process; the schema is loaded on first start
db=$run/mysql
sock=/run/mysqld/mysqld.sock   # the clients' default socket: the system backup runs a plain mysqldump
mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld
if [ ! -d "$db/mysql" ]; then
  mariadb-install-db --user=mysql --datadir="$db" >/dev/null
  fresh=1
fi
chown -R mysql:mysql "$db"
if ! mariadb-admin --socket="$sock" ping >/dev/null 2>&1; then
  mariadbd --user=mysql --datadir="$db" --socket="$sock" --port=3306 --bind-address=127.0.0.1 \
    --pid-file="$db/mysql.pid" --max-connections=1000 >"$run/mysql.log" 2>&1 &
  for i in $(seq 60); do mariadb-admin --socket="$sock" ping >/dev/null 2>&1 && break; sleep 1; done
fi
if [ "${fresh:-0}" = 1 ]; then
  mariadb --socket="$sock" -uroot <<SQL
CREATE DATABASE yuyue DEFAULT CHARSET utf8;
CREATE USER 'yuyue'@'localhost' IDENTIFIED BY 'yuyue';
CREATE USER 'yuyue'@'127.0.0.1' IDENTIFIED BY 'yuyue';
GRANT ALL ON *.* TO 'yuyue'@'localhost';
GRANT ALL ON *.* TO 'yuyue'@'127.0.0.1';
SQL
  mariadb --socket="$sock" -uroot yuyue < sql/schema.sql
fi

# Stand-in mail server: a local SMTP sink that keeps every mail in .run/maildir/new
if ! (exec 3<>/dev/tcp/127.0.0.1/2525) 2>/dev/null; then
  /usr/bin/python3 -m aiosmtpd -n -l 127.0.0.1:2525 -c aiosmtpd.handlers.Mailbox "$run/maildir" >"$run/smtp.log" 2>&1 &
  sleep 1
fi

# Build: jQuery and layer from the npm registry, the site into the web root's bin/
(cd "$web" && npm install --no-audit --no-fund --silent)
mkdir -p "$web/App_Data/temp" "$web/App_Data/myfiles"
dotnet build site.csproj -nologo -v q

case "${1:-test}" in
  test)
    dotnet test tests/tests.csproj -nologo
    ;;
  start)
    conf=$run/nginx.conf
    cat >"$conf" <<NGINX
daemon off;
pid $run/nginx.pid;
error_log $run/nginx-error.log;
events {}
http {
  access_log $run/nginx-access.log;
  client_body_temp_path $run/nginx-body;
  fastcgi_temp_path $run/nginx-fastcgi;
  proxy_temp_path $run/nginx-proxy;
  uwsgi_temp_path $run/nginx-uwsgi;
  scgi_temp_path $run/nginx-scgi;
  client_max_body_size 20m;
  server {
    listen 127.0.0.1:80;
    root $web;
    index index.aspx;
    location / {
      fastcgi_pass 127.0.0.1:9000;
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
    }
  }
}
NGINX
    fastcgi-mono-server4 /applications=/:"$web" /socket=tcp:127.0.0.1:9000 >"$run/fastcgi.log" 2>&1 &
    echo "site: http://127.0.0.1/index.aspx  (mails: $run/maildir/new)"
    exec nginx -c "$conf"
    ;;
esac
