#!/usr/bin/env bash
# Installs what is missing, builds Donate, Switcher, the Windows stand-in (stubs/win32) and the
# tests, then runs the tests under Mono and Xvfb. Ends with a line "N passed, N failed".
set -eu
cd "$(dirname "$0")"
export DOTNET_CLI_TELEMETRY_OPTOUT=1 DOTNET_NOLOGO=1

need=""
for p in mono-devel libgdiplus xvfb xauth trayer gcc make libx11-dev libxtst-dev; do
  dpkg -s "$p" >/dev/null 2>&1 || need="$need $p"
done
if [ -n "$need" ]; then
  apt-get update -q
  DEBIAN_FRONTEND=noninteractive apt-get install -y -q $need
fi

dotnet build Donate/Donate.csproj -nologo -v q
dotnet build tests/Switcher.Tests/Switcher.Tests.csproj -nologo -v q
if [ -f stubs/win32/Makefile ]; then
  make -s -C stubs/win32
  for d in Switcher/bin/Debug/net48 tests/Switcher.Tests/bin/Debug/net48; do
    for f in libwin32stub.so Switcher.exe.config; do
      cmp -s "stubs/win32/$f" "$d/$f" || cp --remove-destination "stubs/win32/$f" "$d/"
    done
  done
fi

runner=$(find "$(dotnet nuget locals global-packages -l | sed 's/^[^ ]* //')" -path '*xunit.runner.console/2.9.3/tools/net48/xunit.console.exe' | head -n 1)
log=$(mktemp)
# The tests run on the stand-in's desktop; its log goes to a file of its own, and mouse input
# reaches it through an input FIFO of its own.
export WIN32STUB_DESKTOP="$PWD/stubs/win32/desktop.txt" WIN32STUB_LOG="${WIN32STUB_LOG:-$(mktemp)}" WIN32STUB_INPUT="$(mktemp -u)"
set +e
# No test AppDomain: the stand-in's input thread, once it has called a hook of the tests, would
# keep its unload from ending.
xvfb-run -a mono "$runner" tests/Switcher.Tests/bin/Debug/net48/Switcher.Tests.dll -noshadow -appdomains denied -parallel none | tee "$log"
rc=${PIPESTATUS[0]}
set -e
total=$(sed -n 's/.*Total: \([0-9]*\).*/\1/p' "$log" | tail -n 1)
failed=$(sed -n 's/.*Failed: \([0-9]*\).*/\1/p' "$log" | tail -n 1)
skipped=$(sed -n 's/.*Skipped: \([0-9]*\).*/\1/p' "$log" | tail -n 1)
rm -f "$log" "$WIN32STUB_INPUT"
echo "$(( ${total:-0} - ${failed:-0} - ${skipped:-0} )) passed, ${failed:-0} failed"
[ "$rc" -eq 0 ] && [ -n "$total" ]
