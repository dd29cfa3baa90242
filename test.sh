#!/bin/bash
# Builds everything, starts the stand-ins (stubs/stubs.sh), runs the tests under an X display with
# a window manager (the desk program's alert needs a window that can be minimised), and stops the
# stand-ins.
cd "$(dirname "$0")"
dotnet build VelviDex.sln -v q -nologo || exit 1
stubs/stubs.sh start || exit 1
trap 'stubs/stubs.sh stop' EXIT
MONO_IOMAP=all xvfb-run -a sh -c 'openbox >/dev/null 2>&1 & sleep 1; dotnet test tests/tests.csproj --no-build'
