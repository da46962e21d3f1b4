#!/usr/bin/env bash
# The whole program on this machine: build, then the SQL Server stand-in, an SMTP sink and the site.
# Sourced by start.sh, test.sh and scripts/dev.sh.
#   stack_build                                build the web program, the stand-ins and the tests
#   stack_start SITEDIR SITEPORT SQLPORT SMTPPORT DBFILE   start the pieces (DBFILE is made from the schema if new)
#   stack_stop                                 stop what stack_start started
STACK_ROOT=$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)
. "$STACK_ROOT/scripts/site.sh"

stack_build() {
  site_deps
  dotnet build "$STACK_ROOT/src/Purchase.csproj" -v q -nologo
  dotnet build "$STACK_ROOT/stubs/SqlServer/SqlServerStandIn.csproj" -v q -nologo
}

stack_start() {
  local site=$1 port=$2 sqlport=$3 smtpport=$4 db=$5
  STACK_TMP=$(mktemp -d /tmp/stack.XXXXXX)
  dotnet "$STACK_ROOT/stubs/SqlServer/bin/Debug/net10.0/SqlServerStandIn.dll" --port "$sqlport" --db "$db" \
    --init "$site/App_Data/purchase.sql" >"$STACK_TMP/sql.log" 2>&1 &
  STACK_SQL_PID=$!
  /usr/bin/python3 -m aiosmtpd -n -l "127.0.0.1:$smtpport" -c aiosmtpd.handlers.Mailbox "$STACK_TMP/mail" \
    >"$STACK_TMP/smtp.log" 2>&1 &
  STACK_SMTP_PID=$!
  site_wait_port "$sqlport" 60 || { echo "sql stand-in failed:" >&2; cat "$STACK_TMP/sql.log" >&2; return 1; }
  site_wait_port "$smtpport" 20 || { echo "smtp sink failed:" >&2; cat "$STACK_TMP/smtp.log" >&2; return 1; }
  site_start "$site" "$port"
}

stack_stop() {
  site_stop
  [ -n "$STACK_SQL_PID" ] && kill "$STACK_SQL_PID" 2>/dev/null
  [ -n "$STACK_SMTP_PID" ] && kill "$STACK_SMTP_PID" 2>/dev/null
  wait $STACK_SQL_PID $STACK_SMTP_PID 2>/dev/null || true
  STACK_SQL_PID= STACK_SMTP_PID=
}

# A copy of web/ for one run, its connection string and mail settings pointing at the given ports.
stack_copy_site() {  # stack_copy_site DEST SQLPORT SMTPPORT
  cp -r "$STACK_ROOT/web/." "$1"
  sed -i "s/Data Source=127.0.0.1,[0-9]*/Data Source=127.0.0.1,$2/" "$1/web.config"
  sed -i "s|<value>127.0.0.1</value>|<value>127.0.0.1:$3</value>|" "$1/App_Data/email.xml"
}
