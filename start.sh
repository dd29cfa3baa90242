#!/bin/bash
# Builds everything, starts the stand-ins (stubs/stubs.sh), opens the desk program pointed at them
# by its app.config, and stops the stand-ins when the program exits.
cd "$(dirname "$0")"
ROOT=$(pwd)
dotnet build VelviDex.sln -v q -nologo || exit 1
stubs/stubs.sh start || exit 1
trap '"$ROOT/stubs/stubs.sh" stop' EXIT
cd VelviDex/bin/Debug
if [ -n "$DISPLAY" ]; then
	MONO_IOMAP=all mono VelviDex.exe
else
	MONO_IOMAP=all xvfb-run -a mono VelviDex.exe
fi
