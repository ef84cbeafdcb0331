#!/usr/bin/env bash
# Windows stand-in: starts Switcher under Mono on the fake desktop of stubs/win32 (run
# build-and-test.sh first). Starts Xvfb and a tray (trayer) when no DISPLAY is set. The stand-in
# reads WIN32STUB_DESKTOP, WIN32STUB_LOG, WIN32STUB_INPUT, WIN32STUB_FRAMES and
# WIN32STUB_TASKDIALOG (see win32stub.c); the defaults here put the log and the input FIFO in
# the folder named by WIN32STUB_RUN (default /tmp/switcher-run).
set -eu
top=$(cd "$(dirname "$0")/../.." && pwd)
bin="$top/Switcher/bin/Debug/net48"
# A new file, and only when it differs: a running copy keeps the library it has mapped.
for f in libwin32stub.so Switcher.exe.config; do
  cmp -s "$top/stubs/win32/$f" "$bin/$f" || cp --remove-destination "$top/stubs/win32/$f" "$bin/"
done
run=${WIN32STUB_RUN:-/tmp/switcher-run}
mkdir -p "$run"
export WIN32STUB_DESKTOP=${WIN32STUB_DESKTOP:-$top/stubs/win32/desktop.txt}
export WIN32STUB_LOG=${WIN32STUB_LOG:-$run/win32.log}
export WIN32STUB_INPUT=${WIN32STUB_INPUT:-$run/input}
[ -p "$WIN32STUB_INPUT" ] || mkfifo "$WIN32STUB_INPUT"
if [ -z "${DISPLAY:-}" ]; then
  export DISPLAY=:77
  Xvfb "$DISPLAY" -screen 0 1280x1024x24 >/dev/null 2>&1 &
  sleep 1
  trayer --edge bottom --align right --widthtype pixel --width 96 --height 24 >/dev/null 2>&1 &
fi
echo "display $DISPLAY, log $WIN32STUB_LOG, input $WIN32STUB_INPUT"
exec mono "$bin/Switcher.exe"
