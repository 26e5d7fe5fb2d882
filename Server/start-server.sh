#!/bin/bash
# Starts the server: MariaDB on 127.0.0.1 (its data folder made and the schema and seed loaded on the first
# start), then the host under Mono. With --db-only it stops after the database is up (used by .ci/run).
set -e
cd "$(dirname "$0")"
DATA=${MELREVIO_DB_DATA:-/var/lib/melrevio-db}
# The DB config file that the server reads through ConfigUtil (Constants.DbConfigName).
CONF=Common/DbConfig.xml
dbkey() { python3 - "$CONF" "$1" <<'PY'
import sys, xml.etree.ElementTree as ET
for e in ET.parse(sys.argv[1]).iter():
    k = e.get('key') or e.get('name') or e.tag
    v = e.get('value') if e.get('value') is not None else (e.text or '').strip()
    if k.lower() == sys.argv[2].lower(): print(v); break
PY
}
PORT=$(dbkey port); PORT=${PORT:-3306}
DB=$(dbkey database); USER_=$(dbkey userId); PASS=$(dbkey password)
SOCK=$DATA/mysqld.sock
sql() { mariadb --socket="$SOCK" -uroot "$@"; }

if [ ! -d "$DATA/mysql" ]; then
  mkdir -p "$DATA"
  mariadb-install-db --user=root --datadir="$DATA" --auth-root-authentication-method=socket >/dev/null
fi
if ! mariadb-admin --socket="$SOCK" -uroot ping >/dev/null 2>&1; then
  # READ-COMMITTED: a write locks only the rows it changes, not the gaps of the tables it scans, so folios
  # saved at the same time (an XA transaction under TransactionScope) do not deadlock each other.
  (mariadbd --user=root --datadir="$DATA" --socket="$SOCK" --bind-address=127.0.0.1 --port="$PORT" \
     --lower-case-table-names=1 --transaction-isolation=READ-COMMITTED --log-error="$DATA/error.log" >/dev/null 2>&1 &)
  for i in $(seq 1 60); do mariadb-admin --socket="$SOCK" -uroot ping >/dev/null 2>&1 && break; sleep 1; done
fi
if [ -n "$DB" ] && [ -z "$(sql -N -e "SHOW DATABASES LIKE '$DB'")" ]; then
  sql -e "CREATE DATABASE \`$DB\` CHARACTER SET utf8mb4;
          CREATE USER IF NOT EXISTS '$USER_'@'127.0.0.1' IDENTIFIED BY '$PASS';
          CREATE USER IF NOT EXISTS '$USER_'@'localhost' IDENTIFIED BY '$PASS';
          GRANT ALL ON \`$DB\`.* TO '$USER_'@'127.0.0.1'; GRANT ALL ON \`$DB\`.* TO '$USER_'@'localhost';"
  for f in $(ls Business/sql/*.sql 2>/dev/null | grep -v '/seed.sql$') Business/sql/seed.sql; do
    [ -f "$f" ] && sql "$DB" < "$f"
  done
fi
[ "$1" = "--db-only" ] && exit 0

HOST=Host/bin/Debug/MELREVIO.Server.Host.exe
[ -f "$HOST" ] || dotnet build Host/Host.csproj -nologo -v:q
export MONO_IOMAP=all
exec mono "$HOST"
