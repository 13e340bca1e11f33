#!/usr/bin/env bash
# Builds every part and runs the xunit tests under Mono.
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build NetTraffic.sln -c Release -nologo -v q
runner=~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe
out=$(mktemp)
set +e
mono "$runner" tests/bin/Release/net48/Tests.dll -parallel none | tee "$out"
rc=${PIPESTATUS[0]}
set -e
# One plain closing line: "N passed, N failed".
sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' "$out" |
  tail -1 | { read t e f s; echo "$((t-e-f-s)) passed, $((e+f)) failed, $s skipped"; }
exit $rc
