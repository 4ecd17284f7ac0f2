#!/usr/bin/env bash
# Builds the solution and runs all tests under Mono; prints "N passed, N failed".
set -u
cd "$(dirname "$0")/.."
dotnet build Sozok26.sln -c Release -nologo -v q || exit 1
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
out=$(mktemp)
xvfb-run -a mono "$runner" tests/Sozok26.Tests/bin/Release/net48/Sozok26.Tests.dll -noshadow -parallel none 2>&1 | tee "$out"
line=$(grep -E "=== TEST EXECUTION SUMMARY ===" -A 3 "$out" | grep -E "Total: " | tail -1)
total=$(echo "$line" | sed -n 's/.*Total: \([0-9]*\).*/\1/p')
failed=$(echo "$line" | sed -n 's/.*Errors: \([0-9]*\), Failed: \([0-9]*\).*/\1 + \2/p')
failed=$((failed))
[ -n "$total" ] || { echo "0 passed, 1 failed"; exit 1; }
echo "$((total - failed)) passed, ${failed} failed"
[ "$failed" = 0 ]
