#!/usr/bin/env bash
# Stand-in for the insurer's Oracle server: starts PostgreSQL on loopback (as the postgres user,
# since PostgreSQL refuses to run as root), then creates anew the user, the database, the Oracle
# views that LDDC reads (dual, user_tables) and the small export dump of dump.sql.
# Re-runnable. LDDC connects to it with:
#   User Id=lddc;Password=lddc;Data Source=localhost:55432/lddc
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
data=${LDDC_DB_DATA:-/tmp/lddc-oracle-db}
port=55432
bin=$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -n 1)

as_postgres() { if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$@"; else "$@"; fi; }
export PGOPTIONS="-c client_min_messages=warning"
sql() { as_postgres "$bin/psql" -h "$data" -p "$port" -v ON_ERROR_STOP=1 -q "$@"; }

if [ ! -s "$data/PG_VERSION" ]; then
    mkdir -p "$data"
    [ "$(id -u)" = 0 ] && chown postgres "$data"
    as_postgres "$bin/initdb" -D "$data" -U postgres --auth-local=trust --auth-host=scram-sha-256 >/dev/null
fi
if ! as_postgres "$bin/pg_ctl" -D "$data" status >/dev/null; then
    as_postgres "$bin/pg_ctl" -D "$data" -l "$data/server.log" -w \
        -o "-p $port -k $data -c listen_addresses=localhost" start >/dev/null
fi

sql -d postgres <<'SQL'
drop database if exists lddc with (force);
drop role if exists lddc;
create role lddc login password 'lddc';
create database lddc owner lddc;
SQL
sql -d lddc -U lddc <<'SQL'
create view dual as select 'X'::varchar(1) as dummy;
create view user_tables as
    select upper(table_name) as table_name from information_schema.tables
    where table_schema = current_schema() and table_type = 'BASE TABLE';
SQL
sql -d lddc -U lddc -f "$here/dump.sql"
echo "Stand-in Oracle server ready: User Id=lddc;Password=lddc;Data Source=localhost:55432/lddc"
