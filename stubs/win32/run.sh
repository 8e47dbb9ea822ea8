#!/usr/bin/env bash
# Runs a command with the stand-in for the Windows console calls (win32.c) preloaded, building it
# first when missing, e.g.: stubs/win32/run.sh mono src/bin/Debug/net48/LDDC.exe /TC /CNC "..." /PL
set -e
here=$(cd "$(dirname "$0")" && pwd)
[ -f "$here/libwin32.so" ] || gcc -shared -fPIC -o "$here/libwin32.so" "$here/win32.c"
export LD_PRELOAD="$here/libwin32.so${LD_PRELOAD:+:$LD_PRELOAD}"
exec "$@"
