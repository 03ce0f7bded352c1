#!/bin/sh
# Starts one of the tray programs here under Mono, with the Windows stand-ins from stubs/:
#   ./start.sh FUSSoapApache      (001)
#   ./start.sh PUSSoapApache      (003)
# Build first (dotnet build BackEnd.slnx); a display is needed (DISPLAY, or xvfb-run).
here=$(cd "$(dirname "$0")" && pwd)
case "$1" in
  FUSSoapApache|001) exe="$here/001_FUSSoapApache/src/bin/Debug/net48/FUSSoapApache.exe" ;;
  PUSSoapApache|003) exe="$here/003_PUSSoapApache/src/bin/Debug/net48/PUSSoapApache.exe" ;;
  *) echo "usage: $0 FUSSoapApache|PUSSoapApache" >&2; exit 2 ;;
esac
# The per-user Run key that Windows always has; the settings window reads and writes it.
mkdir -p "$HOME/.mono/registry/CurrentUser/software/microsoft/windows/currentversion/run"
export MONO_IOMAP=all WINDIR="$here/stubs/windows" PATH="$here/stubs/windows/system32:$PATH"
exec "$here/stubs/mono-as" "$exe"
