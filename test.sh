#!/usr/bin/env bash
# Builds everything and runs all tests.
set -e
cd "$(dirname "$0")"
dotnet build src/Purchase.csproj
dotnet build src/WPFExcelReport/WPFExcelReport.csproj
dotnet test tests/Purchase.Tests.csproj
