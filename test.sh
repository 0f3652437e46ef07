#!/bin/bash
# Builds the program and its tests, then runs the tests under Mono in a virtual display.
set -e
cd "$(dirname "$0")"
dotnet build tests/BrainDump.Tests.csproj
xvfb-run -a mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/nunit.consolerunner/3.16.3/tools/nunit3-console.exe" --noresult tests/bin/Debug/net48/BrainDump.Tests.dll
