#!/usr/bin/env bash
# Installs what is missing, builds, starts the SQL Server stand-in (database web/App_Data/purchase.db,
# made from web/App_Data/purchase.sql the first time), an SMTP sink on 127.0.0.1:25 and the site on
# http://127.0.0.1:8080/. Ctrl-C stops all of it.
set -e
cd "$(dirname "$0")"
. scripts/stack.sh
export MONO_IOMAP=all
stack_build
trap stack_stop EXIT
trap "exit 130" INT TERM
stack_start "$PWD/web" 8080 14330 25 "$PWD/web/App_Data/purchase.db"
echo "site: http://127.0.0.1:8080/  (mail sent by the site lands in $STACK_TMP/mail)"
echo "sign in as the administrator: user admin, password admin"
wait
