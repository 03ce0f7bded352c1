#!/bin/sh
# Starts one of the tray programs here under Mono, with the Windows stand-ins from stubs/:
#   ./start.sh FUSSoapApache      (001)
#   ./start.sh PRNAndroid         (002; its BLG database settings must point at a SQL Server,
#                                  such as stubs/TdsStub: see the README)
#   ./start.sh PUSSoapApache      (003)
# Build first (dotnet build BackEnd.slnx); a display is needed (DISPLAY, or xvfb-run).
here=$(cd "$(dirname "$0")" && pwd)
case "$1" in
  FUSSoapApache|001) exe="$here/001_FUSSoapApache/src/bin/Debug/net48/FUSSoapApache.exe" ;;
  PRNAndroid|002) exe="$here/002_PRNAndroid/src/bin/Debug/net48/PRNAndroid.exe" ;;
  PUSSoapApache|003) exe="$here/003_PUSSoapApache/src/bin/Debug/net48/PUSSoapApache.exe" ;;
  *) echo "usage: $0 FUSSoapApache|PRNAndroid|PUSSoapApache" >&2; exit 2 ;;
esac
# The per-user Run key that Windows always has; the settings window reads and writes it.
mkdir -p "$HOME/.mono/registry/CurrentUser/software/microsoft/windows/currentversion/run"
# The print spooler stand-in (winspool.drv) for 002's raw printing.
[ -f "$here/stubs/winspool/libwinspool.drv.so" ] || cc -shared -fPIC -o "$here/stubs/winspool/libwinspool.drv.so" "$here/stubs/winspool/winspool.c"
export LD_LIBRARY_PATH="$here/stubs/winspool${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}"
export MONO_IOMAP=all WINDIR="$here/stubs/windows" PATH="$here/stubs/windows/system32:$PATH"
exec "$here/stubs/mono-as" "$exe"
