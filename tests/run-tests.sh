#!/bin/bash
# Builds the blog and its tests, runs the xunit tests under Mono, then the site check.
set -e
cd "$(dirname "$0")/.."
export MONO_IOMAP=all
dotnet build tests/WELLEVAN.Tests/WELLEVAN.Tests.csproj -nologo -v q
RUNNER=$(ls -d ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
mono "$RUNNER" tests/WELLEVAN.Tests/bin/Debug/net48/WELLEVAN.Tests.dll -noshadow
python3 tests/site_check.py
