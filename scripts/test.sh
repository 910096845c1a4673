#!/usr/bin/env bash
# Tests: installs what is missing, starts PostgreSQL, the SQL Server and mail server stand-ins, builds the solution,
# runs the xunit tests under Mono (xvfb-run), stops what it started and exits with the test result.
set -u
source "$(dirname "$0")/wspolne.sh"
cd "$KORZEN"
trap zatrzymaj EXIT
instaluj || exit 1
uruchom_pg || exit 1
uruchom_standin || exit 1
uruchom_smtp || exit 1
if [ "${CI:-}" = "true" ]; then
    # databases left by earlier test runs (StandIn.NowaBaza names them T… / Nexo_T…)
    for b in $(psql -qAt -d postgres -c "SELECT datname FROM pg_database WHERE datname ~ '^(nexo_)?t[0-9a-f]{12}$'"); do
        psql -qAt -d postgres -c "DROP DATABASE \"$b\" WITH (FORCE)" >/dev/null
    done
fi
dotnet build ProdukcjaSmart.sln -nologo -v q 2>&1 | grep -E "error|Warn.*error|Build succeeded|Time Elapsed" | sort -u
[ "${PIPESTATUS[0]}" -eq 0 ] || { echo "Budowa nie powiodła się"; exit 1; }
WYNIK="${TMPDIR:-/tmp}/produkcjasmart-testy.log"
xvfb-run -a dotnet test tests/ProdukcjaSmart.Tests.csproj -nologo 2>&1 | tee "$WYNIK"
KOD=${PIPESTATUS[0]}
zatrzymaj
# the runner's summary as one plain line
PODSUMOWANIE=$(grep -E "^(Passed|Failed)!" "$WYNIK" | tail -1)
if [ -n "$PODSUMOWANIE" ]; then
    NIE=$(echo "$PODSUMOWANIE" | sed -E 's/.*Failed: *([0-9]+).*/\1/')
    TAK=$(echo "$PODSUMOWANIE" | sed -E 's/.*Passed: *([0-9]+).*/\1/')
    echo "$TAK passed, $NIE failed"
fi
exit "$KOD"
