#!/usr/bin/env bash
# Builds the library and its tests, starts the database and the stand-ins, runs the tests under
# Mono and ends with the line "N passed, N failed". Runs one at a time (lock).
set -euo pipefail
cd "$(dirname "$0")/.."
command -v mono >/dev/null || { apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y mono-complete; }
exec 9>/tmp/belderix.lock
flock 9
dotnet build tests/BeldeRix.Tests -c Release -nologo -v q
if [ -f scripts/services.sh ]; then
  bash scripts/services.sh start
  trap 'bash scripts/services.sh stop' EXIT
fi
export MONO_IOMAP=all LANG=en_GB.UTF-8
runner="$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
out=tests/BeldeRix.Tests/bin/Release/net48
rm -rf /tmp/belderix && mkdir -p /tmp/belderix/mail /tmp/belderix/log
set +e
mono "$runner" "$out/BeldeRix.Tests.dll" -noshadow -parallel none -xml /tmp/belderix/results.xml "$@"
set -e
passed=$(grep -o 'passed="[0-9]*"' /tmp/belderix/results.xml | head -1 | grep -o '[0-9]*')
failed=$(grep -o 'failed="[0-9]*"' /tmp/belderix/results.xml | head -1 | grep -o '[0-9]*')
echo "$passed passed, $failed failed"
[ "$passed" -gt 0 ] && [ "$failed" -eq 0 ]
