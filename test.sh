#!/usr/bin/env bash
# Builds the solution and runs all tests under Mono (see README.md).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build IsilonRestMonitorClient.sln
export MONO_IOMAP=all
mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
    tests/IsilonRestMonitorClient.Tests/bin/Debug/net48/IsilonRestMonitorClient.Tests.dll
