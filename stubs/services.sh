# Shared by test.sh and start.sh: installs what the project needs when it is missing, and starts
# and stops Azurite (the storage server) and the management stand-in on 127.0.0.1.
MGMT_PORT=8091

install_packages() {
    local need=""
    for p in mono-devel libmono-system-windows-forms4.0-cil libmono-system-web4.0-cil xvfb xauth openssl; do
        dpkg -s "$p" >/dev/null 2>&1 || need="$need $p"
    done
    if [ -n "$need" ]; then
        apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $need >/dev/null
    fi
    [ -f stubs/node_modules/azurite/dist/src/azurite.js ] || npm install --prefix stubs --no-save --no-package-lock azurite@3.37.0 >/dev/null
}

wait_port() {
    for _ in $(seq 1 60); do
        (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null && return 0
        sleep 0.5
    done
    echo "nothing answers on port $1" >&2; return 1
}

start_services() {
    mkdir -p .run
    AZURITE_ACCOUNTS="$(grep -v '^#' stubs/storage-accounts.txt)" node stubs/node_modules/azurite/dist/src/azurite.js \
        --blobHost 127.0.0.1 --queueHost 127.0.0.1 --tableHost 127.0.0.1 \
        --inMemoryPersistence --disableTelemetry >.run/azurite.log 2>&1 &
    AZURITE_PID=$!
    mono stubs/ManagementService/bin/Release/net48/ManagementService.exe "$MGMT_PORT" >.run/management.log 2>&1 &
    MGMT_PID=$!
    wait_port 10000 && wait_port 10001 && wait_port 10002 && wait_port "$MGMT_PORT"
}

stop_services() {
    kill "${AZURITE_PID:-}" "${MGMT_PID:-}" 2>/dev/null || true
}
