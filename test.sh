#!/bin/sh
# Builds everything (the programs, the stand-ins, the tests) and runs all tests under Mono, in an
# own network namespace (where the machine address is 127.0.0.1), windows under Xvfb.
set -e
here=$(cd "$(dirname "$0")" && pwd)
cd "$here"
dotnet build BackEnd.slnx
cc -shared -fPIC -o stubs/winspool/libwinspool.drv.so stubs/winspool/winspool.c
# The per-user Run key that Windows always has; the settings windows read and write it.
mkdir -p "$HOME/.mono/registry/CurrentUser/software/microsoft/windows/currentversion/run"
unshare -n sh -c "ip link set lo up && MONO_IOMAP=all LD_LIBRARY_PATH='$here/stubs/winspool' xvfb-run -a dotnet test BackEnd.slnx --no-build"
