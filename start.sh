#!/usr/bin/env bash
# Serves site/WebForm2.aspx on 127.0.0.1: installs Debian's packages, starts Firebird with the EMPLOYEE
# database and the SYSDBA password that site/Web.config names, builds the site, then starts
# fastcgi-mono-server4 behind nginx. Run as root; running it again does no harm.
set -eu
export DEBIAN_FRONTEND=noninteractive
cd "$(dirname "$0")"
PORT=${PORT:-8080}
FASTCGI_PORT=${FASTCGI_PORT:-9000}
RUN=$PWD/run
mkdir -p "$RUN/tmp"

apt-get update
apt-get install -y firebird3.0-server firebird3.0-utils firebird3.0-examples mono-devel mono-fastcgi-server4 nginx-light

/etc/init.d/firebird3.0 start
PASSWORD=$(sed -n 's/.*Password=\([^;]*\);.*/\1/p' site/Web.config)
DATABASE=$(sed -n 's/.*Database=\([^;]*\);.*/\1/p' site/Web.config)
# The package's SYSDBA password, kept in step below once it is changed.
. /etc/firebird/3.0/SYSDBA.password
if [ ! -f "$DATABASE" ]; then
    zcat "$(dpkg -L firebird3.0-examples | grep 'employee.sql.gz$')" \
        | sed "s|^create database 'employee.fdb'|create database 'localhost:$DATABASE'|" \
        | isql-fb -q -user SYSDBA -password "$ISC_PASSWORD"
fi
if [ "$ISC_PASSWORD" != "$PASSWORD" ]; then
    echo "alter user SYSDBA password '$PASSWORD';" | isql-fb -q -user SYSDBA -password "$ISC_PASSWORD" "localhost:$DATABASE"
    sed -i "s|^ISC_PASSWORD=.*|ISC_PASSWORD=\"$PASSWORD\"|" /etc/firebird/3.0/SYSDBA.password
fi

dotnet build BancoDados.csproj -c Release

for PID_FILE in "$RUN/fastcgi.pid" "$RUN/nginx.pid"; do
    if [ -f "$PID_FILE" ]; then kill "$(cat "$PID_FILE")" 2>/dev/null || true; rm -f "$PID_FILE"; fi
done
sleep 1
nohup fastcgi-mono-server4 /applications=/:"$PWD/site" /socket=tcp:127.0.0.1:$FASTCGI_PORT > "$RUN/fastcgi.log" 2>&1 &
echo $! > "$RUN/fastcgi.pid"
cat > "$RUN/nginx.conf" <<CONF
user root;
pid $RUN/nginx.pid;
error_log $RUN/nginx-error.log;
events {}
http {
    access_log $RUN/nginx-access.log;
    client_body_temp_path $RUN/tmp;
    fastcgi_temp_path $RUN/tmp;
    server {
        listen 127.0.0.1:$PORT;
        root $PWD/site;
        location / {
            fastcgi_pass 127.0.0.1:$FASTCGI_PORT;
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
        }
    }
}
CONF
nginx -e "$RUN/nginx-error.log" -c "$RUN/nginx.conf"

URL=http://127.0.0.1:$PORT/WebForm2.aspx
# The first request compiles the page.
for TRY in $(seq 60); do
    curl -sf -o /dev/null "$URL" && break
    sleep 2
done
curl -sf -o /dev/null "$URL"
echo "BancoDados is served at $URL"
