#!/usr/bin/env bash
# The test command: builds the native stand-ins and the whole solution, then runs the xunit tests
# under Mono with the stand-ins mapped in (MONO_CONFIG), the pty serial stand-in preloaded and
# Windows paths mapped (MONO_IOMAP).
set -euo pipefail
cd "$(dirname "$0")"
bash stubs/build.sh
dotnet build KPos.sln -c Debug -nologo -v q -clp:ErrorsOnly
runner=$(find "$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')xunit.runner.console/2.9.3/tools/net472" -name xunit.console.exe)
export MONO_CONFIG="$PWD/stubs/out/mono.config" MONO_IOMAP=all LD_PRELOAD="$PWD/stubs/out/libptyserial.so"
mono "$runner" tests/bin/Debug/tests.dll -parallel none -noshadow "$@"
