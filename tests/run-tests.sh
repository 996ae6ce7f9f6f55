#!/bin/bash
# Builds the blog and its tests, runs the xunit tests under Mono, then the site check.
set -e -o pipefail
cd "$(dirname "$0")/.."
export MONO_IOMAP=all
dotnet build tests/WELLEVAN.Tests/WELLEVAN.Tests.csproj -nologo -v q
PACKAGES=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
RUNNER="$PACKAGES/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
OUT=$(mktemp)
mono "$RUNNER" tests/WELLEVAN.Tests/bin/Debug/net48/WELLEVAN.Tests.dll -noshadow | tee "$OUT"
sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' "$OUT" |
    while read -r total errors failed skipped; do echo "xunit: $((total - errors - failed - skipped)) passed, $((errors + failed)) failed, $skipped skipped"; done
rm -f "$OUT"
python3 tests/site_check.py
