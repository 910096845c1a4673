# Shared set-up of scripts/test.sh and scripts/start.sh (sourced): installs what is missing, starts
# PostgreSQL and the SQL Server stand-in, and stops what it started (zatrzymaj).
KORZEN="$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)"
export MONO_IOMAP=all
export DOTNET_CLI_TELEMETRY_OPTOUT=1 DOTNET_NOLOGO=1
export PGHOST=127.0.0.1 PGPORT=5432 PGUSER=postgres PGPASSWORD="${PGPASSWORD:-postgres}"
SQLSTANDIN_PORT="${SQLSTANDIN_PORT:-1433}"; export SQLSTANDIN_PORT
STANDIN_DLL="$KORZEN/stubs/SqlServer/bin/Debug/net10.0/SqlServerStandIn.dll"
URUCHOMIONY_PG=""
URUCHOMIONY_STANDIN=""

instaluj() {
    local brak=()
    for p in mono-devel xvfb xauth libgdiplus postgresql; do
        dpkg -s "$p" >/dev/null 2>&1 || brak+=("$p")
    done
    if [ ${#brak[@]} -gt 0 ]; then
        echo "Instaluję: ${brak[*]}"
        export DEBIAN_FRONTEND=noninteractive
        apt-get update -qq >/dev/null
        apt-get install -y -qq --no-install-recommends "${brak[@]}" >/dev/null
    fi
}

odpowiada() { (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; }

uruchom_pg() {
    local wersja
    wersja=$(ls /usr/lib/postgresql | sort -n | tail -1)
    if ! odpowiada 5432; then
        pg_lsclusters -h | grep -q "^$wersja main" || pg_createcluster "$wersja" main >/dev/null
        # every test database keeps a few pooled sessions of the stand-in for a while
        pg_ctlcluster "$wersja" main start -- -o "-c max_connections=300"
        URUCHOMIONY_PG="$wersja"
        for _ in $(seq 1 50); do odpowiada 5432 && break; sleep 0.2; done
    fi
    # the stand-in logs in over TCP with a password; a new cluster has none yet, so set it over the local socket
    (cd / && runuser -u postgres -- env -u PGHOST psql -qAt -c "ALTER USER postgres PASSWORD '$PGPASSWORD'" >/dev/null)
}

uruchom_standin() {
    if odpowiada "$SQLSTANDIN_PORT"; then return; fi
    dotnet build "$KORZEN/stubs/SqlServer/SqlServer.csproj" -v q -nologo >/dev/null || { echo "Budowa stand-ina nie powiodła się"; return 1; }
    dotnet "$STANDIN_DLL" > "${TMPDIR:-/tmp}/sqlserver-standin.log" 2>&1 &
    URUCHOMIONY_STANDIN=$!
    for _ in $(seq 1 100); do odpowiada "$SQLSTANDIN_PORT" && return 0; sleep 0.2; done
    echo "SQL Server stand-in nie odpowiada:"; cat "${TMPDIR:-/tmp}/sqlserver-standin.log"; return 1
}

zatrzymaj() {
    [ -n "$URUCHOMIONY_STANDIN" ] && kill "$URUCHOMIONY_STANDIN" 2>/dev/null && wait "$URUCHOMIONY_STANDIN" 2>/dev/null
    [ -n "$URUCHOMIONY_PG" ] && pg_ctlcluster "$URUCHOMIONY_PG" main stop >/dev/null 2>&1
    URUCHOMIONY_STANDIN=""; URUCHOMIONY_PG=""
}
