#!/usr/bin/env bash
# Builds every project of Security.sln and runs the xunit tests under Mono (and Xvfb, for the controls).
# Reviewer is a program of its own: its tests run in a process of their own, apart from the examiner's windows.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Security.sln -nologo -v:q -clp:ErrorsOnly
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
# A copy of the runner: the program keeps its settings in the running exe's configuration file.
runner_dir=$(mktemp -d)
cp -r "$packages/xunit.runner.console/2.9.3/tools/net472/." "$runner_dir"
runner="$runner_dir/xunit.console.exe"
tests=tests/Security.Tests/bin/Security.Tests/Debug/Security.Tests.dll
log=$(mktemp)
status=0
for part in "-noclass Security.Tests.Reviewer.ReviewerTests" "-class Security.Tests.Reviewer.ReviewerTests"; do
  MONO_IOMAP=all xvfb-run -a mono "$runner" "$tests" -noshadow $part "$@" 2>&1 | tee -a "$log" || status=$?
done
passed=0; failed=0; runs=0
while read -r total errors fail skipped; do
  passed=$((passed + total - fail - skipped)); failed=$((failed + fail + errors)); runs=$((runs + 1))
done < <(grep -E 'Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+' "$log" | sed -E 's/.*Total: ([0-9]+), Errors: ([0-9]+), Failed: ([0-9]+), Skipped: ([0-9]+).*/\1 \2 \3 \4/')
echo "$passed passed, $failed failed"
[ "$runs" -eq 2 ] && [ "$status" -eq 0 ] && [ "$failed" -eq 0 ]
