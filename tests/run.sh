#!/bin/bash
# Builds the program and its tests, runs the tests under mono with a display, and closes with a
# plain "N passed, N failed" line.
set -o pipefail
cd "$(dirname "$0")"
dotnet build -nologo -v q DVDSwarm.Tests.csproj || exit 1
cd bin/Debug/net48
MONO_IOMAP=all xvfb-run -a mono xunit.console.exe DVDSwarm.Tests.dll -noshadow -parallel none "$@" | tee /tmp/dvdswarm-tests.txt
status=$?
summary=$(grep -E 'Total: [0-9]+' /tmp/dvdswarm-tests.txt | tail -n 1)
total=$(echo "$summary" | sed -n 's/.*Total: \([0-9]*\).*/\1/p')
failed=$(echo "$summary" | sed -n 's/.*Failed: \([0-9]*\).*/\1/p')
errors=$(echo "$summary" | sed -n 's/.*Errors: \([0-9]*\).*/\1/p')
skipped=$(echo "$summary" | sed -n 's/.*Skipped: \([0-9]*\).*/\1/p')
failed=$(( ${failed:-0} + ${errors:-0} ))
echo "$(( ${total:-0} - failed - ${skipped:-0} )) passed, $failed failed"
[ "$status" -eq 0 ] && [ -n "$summary" ] && [ "$failed" -eq 0 ]
