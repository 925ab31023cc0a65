#!/usr/bin/env bash
# Builds the solution, then runs the tests under Mono with xunit's net48 console runner.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Caltalix.Ucprobe.sln -nologo -v q -clp:NoSummary
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
export MONO_IOMAP=all
mono "$runner" tests/Caltalix.Ucprobe.Tests/bin/Debug/Caltalix.Ucprobe.Tests.dll -noshadow -parallel none "$@"
