#!/usr/bin/env bash
# Starts the program: installs what is missing, starts PostgreSQL, the SQL Server and mail server stand-ins, builds,
# creates the stand-in ERP database DEMO_GT when absent and runs ProdukcjaSmart.exe under Mono.
set -u
source "$(dirname "$0")/wspolne.sh"
cd "$KORZEN"
trap zatrzymaj EXIT
instaluj || exit 1
uruchom_pg || exit 1
uruchom_standin || exit 1
uruchom_smtp || exit 1
dotnet build ProdukcjaSmart.sln -nologo -v q 2>&1 | grep -E " error " | sort -u
[ "${PIPESTATUS[0]}" -eq 0 ] || { echo "Budowa nie powiodła się"; exit 1; }
if ! psql -qAt -d postgres -c "SELECT 1 FROM pg_database WHERE datname = 'demo_gt'" | grep -q 1; then
    dotnet "$STANDIN_DLL" create DEMO_GT gt || exit 1
    if [ -f stubs/SqlServer/schemas/demo_gt.sql ]; then
        dotnet "$STANDIN_DLL" run DEMO_GT stubs/SqlServer/schemas/demo_gt.sql || exit 1
    fi
fi
# Program.Reset (after the connection dialog) starts a new instance and ends this one: wait for that
# one too, so the display and the services stay up while it runs
PROGRAM='mono "$0" "$@"; while pgrep -f "^[^ ]*mono[^ ]* [^ ]*ProdukcjaSmart[.]exe" >/dev/null; do sleep 1; done'
if [ -n "${DISPLAY:-}" ]; then
    bash -c "$PROGRAM" KompletacjaPLUS/bin/Debug/net48/ProdukcjaSmart.exe "$@"
else
    xvfb-run -a bash -c "$PROGRAM" KompletacjaPLUS/bin/Debug/net48/ProdukcjaSmart.exe "$@"
fi
