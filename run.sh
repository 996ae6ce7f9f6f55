#!/bin/bash
# Builds the blog if needed, makes App_Data/blog.mdb from the schema if missing, and starts
# fastcgi-mono-server4 behind nginx on http://127.0.0.1:8080/.   Usage: bash run.sh [start|stop]
set -e
cd "$(dirname "$0")"
ROOT=$(pwd)
WEB=$ROOT/WELLEVAN
RUN=$ROOT/run
export MONO_IOMAP=all

install_tools() {
    local need=""
    command -v mono >/dev/null || need="$need mono-complete"
    command -v fastcgi-mono-server4 >/dev/null || need="$need mono-fastcgi-server4"
    command -v nginx >/dev/null || need="$need nginx-light"
    command -v sqlite3 >/dev/null || need="$need sqlite3"
    if [ -n "$need" ]; then
        apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $need >/dev/null
    fi
}

stop() {
    for p in nginx fastcgi; do
        if [ -f "$RUN/$p.pid" ]; then
            pid=$(cat "$RUN/$p.pid")
            kill "$pid" 2>/dev/null || true
            for i in $(seq 1 50); do kill -0 "$pid" 2>/dev/null || break; sleep 0.2; done
            rm -f "$RUN/$p.pid"
        fi
    done
}

start() {
    install_tools
    if [ ! -f "$WEB/bin/WELLEVAN.dll" ] || [ -n "$(find WELLEVAN stubs WELLEVAN.csproj -newer "$WEB/bin/WELLEVAN.dll" -name '*.cs*' -print -quit)" ]; then
        dotnet build WELLEVAN.csproj -nologo -v q
    fi
    mkdir -p "$WEB/upload"
    [ -f "$WEB/App_Data/blog.mdb" ] || sqlite3 "$WEB/App_Data/blog.mdb" < "$WEB/App_Data/schema.sql"
    stop
    mkdir -p "$RUN/logs" "$RUN/tmp"
    nohup fastcgi-mono-server4 /applications=/:"$WEB" /socket=tcp:127.0.0.1:9001 \
        > "$RUN/logs/fastcgi.log" 2>&1 &
    echo $! > "$RUN/fastcgi.pid"
    nginx -p "$RUN/" -c "$ROOT/nginx.conf"
    for i in $(seq 1 60); do
        code=$(curl -s -o /dev/null -m 120 -w '%{http_code}' http://127.0.0.1:8080/default.aspx || true)
        if [ "$code" != 000 ] && [ "$code" != 502 ]; then echo "site up: http://127.0.0.1:8080/"; return 0; fi
        sleep 1
    done
    echo "site did not answer; see $RUN/logs" >&2
    return 1
}

case "${1:-start}" in
    start) start ;;
    stop) stop ;;
    *) echo "usage: bash run.sh [start|stop]" >&2; exit 2 ;;
esac
