#!/usr/bin/env bash
# Builds every project of Security.sln and runs the xunit tests under Mono (and Xvfb, for the controls).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Security.sln -nologo -v:q -clp:ErrorsOnly
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
runner="$packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
log=$(mktemp)
status=0
MONO_IOMAP=all xvfb-run -a mono "$runner" tests/Security.Tests/bin/Security.Tests/Debug/Security.Tests.dll -noshadow "$@" 2>&1 | tee "$log" || status=$?
summary=$(grep -E 'Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+' "$log" | tail -1)
total=$(sed -E 's/.*Total: ([0-9]+).*/\1/' <<<"$summary")
errors=$(sed -E 's/.*Errors: ([0-9]+).*/\1/' <<<"$summary")
failed=$(sed -E 's/.*Failed: ([0-9]+).*/\1/' <<<"$summary")
skipped=$(sed -E 's/.*Skipped: ([0-9]+).*/\1/' <<<"$summary")
echo "$((total - failed - skipped)) passed, $((failed + errors)) failed"
[ -n "$summary" ] && [ "$status" -eq 0 ] && [ "$failed" -eq 0 ] && [ "$errors" -eq 0 ]
