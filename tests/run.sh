#!/usr/bin/env bash
# Builds the solution and runs every test under Mono (Forms tests need a display: xvfb-run).
# Servers the tests need are started here and stopped on exit.
set -uo pipefail
cd "$(dirname "$0")/.."
export MONO_IOMAP=all
pids=()
cleanup() { for p in "${pids[@]}"; do kill "$p" 2>/dev/null; done; }
trap cleanup EXIT
if [ -x tests/servers.sh ]; then source tests/servers.sh; fi
dotnet build TormeRa.sln -nologo -v q -clp:ErrorsOnly || exit 1
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
xvfb-run -a mono "$runner" tests/TormeRa.Tests/bin/Debug/TormeRa.Tests.dll -noshadow -parallel none "$@"
