#!/usr/bin/env bash
# Starts a throw-away MariaDB on 127.0.0.1:3306 for the design-program database: creates database fppro
# (latin1) and user fpp/fpp, loads fppro.sql. Prints the pid file; stop with: kill "$(cat <pidfile>)".
# Settings that point the programs at it: FP_PRO.INI [SYSTEM] CONN_STR_FP_PRO=1, SQL_PATH=<this folder>/,
# [MYSQL] DB_SERVER_NAME=127.0.0.1 DB_PORT=3306 DB_NAME=fppro DB_USER=fpp DB_PASSWORD=fpp; FPPDBCONN.INI
# [FPPROMYSQL] CONNECTION_STRING=Driver={MariaDB Unicode};Server=127.0.0.1;Port=3306;Database=fppro;User=fpp;Password=fpp;
set -eu
here=$(cd "$(dirname "$0")" && pwd)
if mariadb -h 127.0.0.1 -P 3306 -ufpp -pfpp fppro -e "SELECT 1" >/dev/null 2>&1; then
  echo "MariaDB already serving fppro on 127.0.0.1:3306"; exit 0
fi
D=$(mktemp -d /tmp/fppro-mariadb.XXXXXX)
mariadb-install-db --user=root --datadir="$D/data" --auth-root-authentication-method=normal \
  --lower-case-table-names=1 >"$D/install.log" 2>&1
mariadbd --user=root --datadir="$D/data" --socket="$D/sock" --port=3306 --bind-address=127.0.0.1 \
  --pid-file="$D/pid" --skip-log-bin --lower-case-table-names=1 >"$D/server.log" 2>&1 &
for i in $(seq 60); do mariadb-admin --socket="$D/sock" ping >/dev/null 2>&1 && break; sleep 1; done
mariadb --socket="$D/sock" -e "CREATE DATABASE fppro CHARACTER SET latin1;
  CREATE USER 'fpp'@'127.0.0.1' IDENTIFIED BY 'fpp'; GRANT ALL ON fppro.* TO 'fpp'@'127.0.0.1';"
mariadb --socket="$D/sock" fppro <"$here/fppro.sql"
echo "MariaDB fppro on 127.0.0.1:3306; pid file $D/pid"
