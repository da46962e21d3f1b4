#!/usr/bin/env bash
# For developers: the same pieces as test.sh on free ports with a new database, left running until Ctrl-C.
set -e
cd "$(dirname "$0")/.."
. scripts/stack.sh
export MONO_IOMAP=all
stack_build
RUN=$(mktemp -d /tmp/purchase-dev.XXXXXX)
trap 'stack_stop; rm -rf "$RUN"' EXIT
trap 'exit 130' INT TERM
SQLPORT=$(site_free_port); SMTPPORT=$(site_free_port); PORT=$(site_free_port)
mkdir "$RUN/site"; stack_copy_site "$RUN/site" "$SQLPORT" "$SMTPPORT"
stack_start "$RUN/site" "$PORT" "$SQLPORT" "$SMTPPORT" "$RUN/purchase.db"
echo "site: http://127.0.0.1:$PORT/  (sql stand-in port $SQLPORT, mail in $STACK_TMP/mail, site copy $RUN/site, logs $SITE_TMP $STACK_TMP)"
echo "sign in as admin / admin; Ctrl-C stops"
wait
