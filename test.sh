#!/usr/bin/env bash
# Installs what is missing, builds, starts the SQL Server stand-in, an SMTP sink and the site on free
# local ports (a copy of web/ with a new database), runs all tests, stops what it started.
# Arguments go to `dotnet test` (e.g. --filter FullyQualifiedName~SignInAndUsersTests).
set -e
cd "$(dirname "$0")"
. scripts/stack.sh
export MONO_IOMAP=all
stack_build
dotnet build src/WPFExcelReport/WPFExcelReport.csproj -v q -nologo
dotnet build tests/Purchase.Tests.csproj -v q -nologo
RUN=$(mktemp -d /tmp/purchase-test.XXXXXX)
trap 'stack_stop; rm -rf "$RUN"' EXIT
SQLPORT=$(site_free_port); SMTPPORT=$(site_free_port); PORT=$(site_free_port)
mkdir "$RUN/site"; stack_copy_site "$RUN/site" "$SQLPORT" "$SMTPPORT"
stack_start "$RUN/site" "$PORT" "$SQLPORT" "$SMTPPORT" "$RUN/purchase.db"
sed -i "s/Data Source=127.0.0.1,[0-9]*/Data Source=127.0.0.1,$SQLPORT/" tests/bin/Debug/net48/Purchase.Tests.dll.config
export PURCHASE_SITE="http://127.0.0.1:$PORT/" PURCHASE_SITEDIR="$RUN/site" PURCHASE_MAILDIR="$STACK_TMP/mail"
dotnet test tests/Purchase.Tests.csproj --no-build "$@"
