# Shared set-up of scripts/test.sh and scripts/start.sh (sourced): installs what is missing, starts
# PostgreSQL, the SQL Server stand-in and the mail server stand-in, and stops what it started (zatrzymaj).
KORZEN="$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)"
export MONO_IOMAP=all
export DOTNET_CLI_TELEMETRY_OPTOUT=1 DOTNET_NOLOGO=1
export PGHOST=127.0.0.1 PGPORT=5432 PGUSER=postgres PGPASSWORD="${PGPASSWORD:-postgres}"
SQLSTANDIN_PORT="${SQLSTANDIN_PORT:-1433}"; export SQLSTANDIN_PORT
SMTP_PORT="${SMTP_PORT:-587}"; export SMTP_PORT
STANDIN_DLL="$KORZEN/stubs/SqlServer/bin/Debug/net10.0/SqlServerStandIn.dll"
SMTP_EXE="$KORZEN/stubs/Smtp/bin/Debug/net48/SmtpStandIn.exe"
SMTP_HOST=smtp.producent.example
URUCHOMIONY_PG=""
URUCHOMIONY_STANDIN=""
URUCHOMIONY_SMTP=""

instaluj() {
    local brak=()
    for p in mono-devel ca-certificates-mono openssl xvfb xauth libgdiplus postgresql; do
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

# The mail server stand-in: the maker's host name resolves to this machine, its certificate (made here, outside
# the repository) is signed by a local CA that Mono trusts, and the server runs under Mono.
uruchom_smtp() {
    grep -qE "^127\.0\.0\.1[[:space:]].*\b$SMTP_HOST\b" /etc/hosts || echo "127.0.0.1 $SMTP_HOST" >> /etc/hosts
    local k="${TMPDIR:-/tmp}/smtp-standin"
    if [ ! -f "$k/serwer.pfx" ]; then
        mkdir -p "$k"
        openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=Stand-in CA $(date +%s%N)" -keyout "$k/ca.key" -out "$k/ca.pem" 2>/dev/null &&
        openssl req -newkey rsa:2048 -nodes -subj "/CN=$SMTP_HOST" -keyout "$k/serwer.key" -out "$k/serwer.csr" 2>/dev/null &&
        printf "subjectAltName=DNS:%s\nextendedKeyUsage=serverAuth\n" "$SMTP_HOST" > "$k/ext.cnf" &&
        openssl x509 -req -in "$k/serwer.csr" -CA "$k/ca.pem" -CAkey "$k/ca.key" -CAcreateserial -days 3650 -extfile "$k/ext.cnf" -out "$k/serwer.pem" 2>/dev/null &&
        # Mono reads only a PKCS#12 made with these (older) algorithms
        openssl pkcs12 -export -in "$k/serwer.pem" -inkey "$k/serwer.key" -out "$k/serwer.pfx" -passout pass: \
            -certpbe PBE-SHA1-3DES -keypbe PBE-SHA1-3DES -macalg sha1 || { echo "Certyfikat SMTP nie powstał"; rm -f "$k/serwer.pfx"; return 1; }
    fi
    # Mono's machine store (cert-sync keeps only the bundle it is given): the system's roots and the local CA;
    # each CA has a subject of its own, as the store names its files by the subject
    cat /etc/ssl/certs/ca-certificates.crt "$k/ca.pem" > "$k/zaufane.pem"
    cert-sync --quiet "$k/zaufane.pem" >/dev/null 2>&1 || { echo "cert-sync nie powiódł się"; return 1; }
    if odpowiada "$SMTP_PORT"; then return; fi
    dotnet build "$KORZEN/stubs/Smtp/Smtp.csproj" -v q -nologo >/dev/null || { echo "Budowa stand-ina SMTP nie powiodła się"; return 1; }
    mono "$SMTP_EXE" "$k/serwer.pfx" > "${TMPDIR:-/tmp}/smtp-standin.log" 2>&1 &
    URUCHOMIONY_SMTP=$!
    for _ in $(seq 1 50); do odpowiada "$SMTP_PORT" && return 0; sleep 0.2; done
    echo "SMTP stand-in nie odpowiada:"; cat "${TMPDIR:-/tmp}/smtp-standin.log"; return 1
}

zatrzymaj() {
    [ -n "$URUCHOMIONY_SMTP" ] && kill "$URUCHOMIONY_SMTP" 2>/dev/null && wait "$URUCHOMIONY_SMTP" 2>/dev/null
    [ -n "$URUCHOMIONY_STANDIN" ] && kill "$URUCHOMIONY_STANDIN" 2>/dev/null && wait "$URUCHOMIONY_STANDIN" 2>/dev/null
    [ -n "$URUCHOMIONY_PG" ] && pg_ctlcluster "$URUCHOMIONY_PG" main stop >/dev/null 2>&1
    URUCHOMIONY_SMTP=""; URUCHOMIONY_STANDIN=""; URUCHOMIONY_PG=""
}
