#!/bin/bash
# Builds everything, starts the stand-ins (stubs/stubs.sh), runs the tests under an X display,
# and stops the stand-ins.
cd "$(dirname "$0")"
dotnet build VelviDex.sln -v q -nologo || exit 1
stubs/stubs.sh start || exit 1
trap 'stubs/stubs.sh stop' EXIT
MONO_IOMAP=all xvfb-run -a dotnet test tests/tests.csproj --no-build
