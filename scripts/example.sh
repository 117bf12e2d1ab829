#!/usr/bin/env bash
# Starts the database and the SQL Server stand-in, then runs the example program under Mono.
set -euo pipefail
cd "$(dirname "$0")/.."
exec 9>/tmp/belderix.lock
flock 9
dotnet build example -c Release -nologo -v q
bash scripts/services.sh start
trap 'bash scripts/services.sh stop' EXIT
MONO_IOMAP=all LANG=en_GB.UTF-8 mono example/bin/Release/net48/Example.exe
