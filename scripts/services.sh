#!/usr/bin/env bash
# What the tests and the example need besides the library: MariaDB with a freshly loaded database
# (db/tables.sql, the other db/*.sql in name order, then the tests' seed data tests/*.sql) and the
# SQL Server stand-in (stubs/SqlServer) and the IQX web-service stand-in (stubs/IQX) on 127.0.0.1.
#
#   bash scripts/services.sh start    install what is missing, start MariaDB, load the database,
#                                     build and (re)start the stand-ins, wait until their ports answer
#   bash scripts/services.sh stop     stop the stand-ins started here (by their pid files); MariaDB stays
#   bash scripts/services.sh load     only drop, create and load the database again
# or `source scripts/services.sh` and call services_start / services_stop / services_load_db.
#
# Environment: BELDERIX_DB (database, default belderix), BELDERIX_SQL_PORT (stand-in port,
# default 14330), BELDERIX_IQX_PORT (IQX stand-in port, default 14331), BELDERIX_RUN_DIR (pid and
# log files, default /tmp/belderix-run).
# Not locked: callers that may run concurrently wrap it in flock (see scripts/test.sh).

BELDERIX_ROOT="$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)"
: "${BELDERIX_DB:=belderix}" "${BELDERIX_SQL_PORT:=14330}" "${BELDERIX_IQX_PORT:=14331}" "${BELDERIX_RUN_DIR:=/tmp/belderix-run}"

# Each function runs in a subshell with its own `set -e`, so sourcing this file changes nothing else.

services_install() (
  set -euo pipefail
  local missing=()
  for p in mono-complete mariadb-server; do
    dpkg -s "$p" >/dev/null 2>&1 || missing+=("$p")
  done
  if [ ${#missing[@]} -gt 0 ]; then
    echo "services.sh: installing ${missing[*]}"
    apt-get update -q
    DEBIAN_FRONTEND=noninteractive apt-get install -y -q "${missing[@]}"
  fi
)

services_start_mariadb() (
  set -euo pipefail
  mariadb-admin ping --silent >/dev/null 2>&1 && exit 0
  if ! service mariadb start >/dev/null 2>&1 9>&-; then
    mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld
    mkdir -p "$BELDERIX_RUN_DIR"
    nohup mysqld_safe >"$BELDERIX_RUN_DIR/mysqld_safe.log" 2>&1 9>&- &
  fi
  for _ in $(seq 1 60); do
    mariadb-admin ping --silent >/dev/null 2>&1 && break
    sleep 0.5
  done
  mariadb-admin ping --silent >/dev/null 2>&1 || { echo "services.sh: MariaDB did not start" >&2; exit 1; }
)

services_load_db() (
  set -euo pipefail
  shopt -s nullglob
  local LC_ALL=C lctn f
  lctn=$(mariadb -N -B -e "SELECT @@lower_case_table_names")
  [ "$lctn" = 0 ] || { echo "services.sh: MariaDB has lower_case_table_names=$lctn; table names must be case-sensitive (0)" >&2; exit 1; }
  mariadb -e "DROP DATABASE IF EXISTS \`$BELDERIX_DB\`; CREATE DATABASE \`$BELDERIX_DB\` CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;"
  local files=()
  [ -f "$BELDERIX_ROOT/db/tables.sql" ] && files+=("$BELDERIX_ROOT/db/tables.sql")
  for f in "$BELDERIX_ROOT"/db/*.sql; do # globs sort by name (LC_ALL=C)
    [ "$(basename "$f")" = tables.sql ] || files+=("$f")
  done
  files+=("$BELDERIX_ROOT"/tests/*.sql)
  for f in "${files[@]}"; do
    mariadb --default-character-set=utf8mb4 "$BELDERIX_DB" <"$f" || { echo "services.sh: loading $f failed" >&2; exit 1; }
  done
  echo "services.sh: database $BELDERIX_DB loaded (${#files[@]} files)"
)

services_stop() (
  set -uo pipefail
  local pidfile pid
  for pidfile in "$BELDERIX_RUN_DIR/sqlserver.pid" "$BELDERIX_RUN_DIR/iqx.pid"; do
    [ -f "$pidfile" ] || continue
    pid=$(cat "$pidfile")
    if [ -n "$pid" ] && kill -0 "$pid" 2>/dev/null; then
      kill "$pid" 2>/dev/null
      for _ in $(seq 1 50); do kill -0 "$pid" 2>/dev/null || break; sleep 0.1; done
      kill -0 "$pid" 2>/dev/null && kill -9 "$pid" 2>/dev/null
    fi
    rm -f "$pidfile"
  done
  exit 0
)

services_start_sqlserver() (
  set -euo pipefail
  local dir="$BELDERIX_ROOT/stubs/SqlServer" dll pidfile="$BELDERIX_RUN_DIR/sqlserver.pid" pid
  dll="$dir/bin/Release/net10.0/SqlServer.dll"
  mkdir -p "$BELDERIX_RUN_DIR"
  # build unless the output is newer than every source file
  if [ ! -f "$dll" ] || [ -n "$(find "$dir" -maxdepth 1 \( -name '*.cs' -o -name '*.csproj' \) -newer "$dll")" ]; then
    dotnet build "$dir/SqlServer.csproj" -c Release -nologo -v q >"$BELDERIX_RUN_DIR/sqlserver-build.log" 2>&1 \
      || { cat "$BELDERIX_RUN_DIR/sqlserver-build.log" >&2; exit 1; }
    touch "$dll" # an up-to-date build leaves it untouched
  fi
  services_stop # a stand-in left from an earlier start: restart it (it caches procedure parameters)
  if (echo >"/dev/tcp/127.0.0.1/$BELDERIX_SQL_PORT") 2>/dev/null; then
    echo "services.sh: port $BELDERIX_SQL_PORT is already in use by another process" >&2; exit 1
  fi
  nohup dotnet "$dll" --port "$BELDERIX_SQL_PORT" --database "$BELDERIX_DB" \
    >"$BELDERIX_RUN_DIR/sqlserver.log" 2>&1 </dev/null 9>&- &
  pid=$!
  echo "$pid" >"$pidfile"
  for _ in $(seq 1 100); do
    kill -0 "$pid" 2>/dev/null || { cat "$BELDERIX_RUN_DIR/sqlserver.log" >&2; rm -f "$pidfile"; exit 1; }
    (echo >"/dev/tcp/127.0.0.1/$BELDERIX_SQL_PORT") 2>/dev/null && { echo "services.sh: SQL Server stand-in on 127.0.0.1:$BELDERIX_SQL_PORT (pid $pid)"; exit 0; }
    sleep 0.2
  done
  echo "services.sh: the SQL Server stand-in did not answer on port $BELDERIX_SQL_PORT" >&2
  services_stop
  exit 1
)

# The IQX stand-in starts after the SQL one (whose restart calls services_stop); it keeps what it
# received in memory only, so each start begins empty.
services_start_iqx() (
  set -euo pipefail
  local dir="$BELDERIX_ROOT/stubs/IQX" dll pidfile="$BELDERIX_RUN_DIR/iqx.pid" pid
  dll="$dir/bin/Release/net10.0/IQX.dll"
  mkdir -p "$BELDERIX_RUN_DIR"
  if [ ! -f "$dll" ] || [ -n "$(find "$dir" -maxdepth 1 \( -name '*.cs' -o -name '*.csproj' \) -newer "$dll")" ]; then
    dotnet build "$dir/IQX.csproj" -c Release -nologo -v q >"$BELDERIX_RUN_DIR/iqx-build.log" 2>&1 \
      || { cat "$BELDERIX_RUN_DIR/iqx-build.log" >&2; exit 1; }
    touch "$dll"
  fi
  if (echo >"/dev/tcp/127.0.0.1/$BELDERIX_IQX_PORT") 2>/dev/null; then
    echo "services.sh: port $BELDERIX_IQX_PORT is already in use by another process" >&2; exit 1
  fi
  nohup dotnet "$dll" --port "$BELDERIX_IQX_PORT" \
    >"$BELDERIX_RUN_DIR/iqx.log" 2>&1 </dev/null 9>&- &
  pid=$!
  echo "$pid" >"$pidfile"
  for _ in $(seq 1 100); do
    kill -0 "$pid" 2>/dev/null || { cat "$BELDERIX_RUN_DIR/iqx.log" >&2; rm -f "$pidfile"; exit 1; }
    (echo >"/dev/tcp/127.0.0.1/$BELDERIX_IQX_PORT") 2>/dev/null && { echo "services.sh: IQX stand-in on 127.0.0.1:$BELDERIX_IQX_PORT (pid $pid)"; exit 0; }
    sleep 0.2
  done
  echo "services.sh: the IQX stand-in did not answer on port $BELDERIX_IQX_PORT" >&2
  services_stop
  exit 1
)

# (steps not called in an && / || list: that would switch off their `set -e`)
services_start() {
  local step rc
  for step in services_stop services_install services_start_mariadb services_load_db services_start_sqlserver services_start_iqx; do
    "$step"; rc=$?
    [ "$rc" -eq 0 ] || return "$rc"
  done
}

if [ "${BASH_SOURCE[0]}" = "$0" ]; then
  case "${1:-start}" in
    start) services_start ;;
    stop) services_stop ;;
    load) services_load_db ;;
    *) echo "usage: $0 start|stop|load" >&2; exit 2 ;;
  esac
fi
