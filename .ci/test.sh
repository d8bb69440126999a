#!/usr/bin/env bash
# Builds the solution and runs every xunit test under Mono; prints "N passed, F failed".
set -u
cd "$(dirname "$0")/.."
export MONO_IOMAP=all
[ -n "${DISPLAY:-}" ] || { export DISPLAY=:99; pgrep -x Xvfb >/dev/null || (Xvfb :99 -screen 0 1280x1024x24 >/dev/null 2>&1 &); sleep 1; }
dotnet build DorraLor.slnx -c Release 2>&1 | grep -E "error|Build succeeded|Warn.*\(s\)|Error\(s\)" | grep -v "warning" | sort -u
[ "${PIPESTATUS[0]}" = 0 ] || { echo "0 passed, 1 failed (build)"; exit 1; }
# The design-program database (MariaDB on 127.0.0.1:3306) that the Dal_m, FppFileManager and DLKData tests read.
bash DorraLor.FpPro.Dal_m/sql/start-mariadb.sh >/dev/null 2>&1 || echo "MariaDB did not start"
pkgs=$(dotnet nuget locals global-packages -l | sed "s/^[^:]*: *//")
runner="${pkgs%/}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
out=$(mono "$runner" tests/bin/Release/net48/Tests.dll -noappdomain "$@" 2>&1); rc=$?
echo "$out" | grep -vE "^\s*$" | tail -60
line=$(echo "$out" | grep -E "Total: [0-9]+" | tail -1)
total=$(echo "$line" | sed -E 's/.*Total: ([0-9]+).*/\1/'); errs=$(echo "$line" | sed -E 's/.*Errors: ([0-9]+).*/\1/')
failed=$(echo "$line" | sed -E 's/.*Failed: ([0-9]+).*/\1/'); skipped=$(echo "$line" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
[ -n "$line" ] || { echo "0 passed, 1 failed (runner)"; exit 1; }
failed=$((failed + errs)); echo "$((total - failed - skipped)) passed, $failed failed"
[ "$failed" = 0 ] && [ "$rc" = 0 ]
