#!/usr/bin/env bash
# Starts and stops the servers the app and its tests reach, on 127.0.0.1:
#   - the back end's replacement (this folder's Server program), HTTPS on SERVER_PORT (5443), with a
#     self-signed certificate for localhost and 127.0.0.1 that this script makes once and adds to the
#     system's trusted certificates (.NET on Linux reads them);
#   - S3: moto_server (Python package moto) on S3_PORT (5444).
# The app reaches them as "localhost:5443" (its stored server address) and, for S3, through the
# AWS_ENDPOINT_URL_S3 setting: `eval "$(stubs/Server/run-servers.sh env)"` sets it in a shell.
# State (certificate, the server's SQLite file, logs, pids) is kept in SERVERS_DIR (stubs/Server/.run).
# Usage: run-servers.sh start|stop|env
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
dir="${SERVERS_DIR:-$here/.run}"
port="${SERVER_PORT:-5443}"
s3port="${S3_PORT:-5444}"
# one trusted file per state folder, so servers started from several checkouts are all trusted
trusted=/usr/local/share/ca-certificates/croppro-server-$(echo "$dir" | cksum | cut -d' ' -f1).crt

stop_pid() {
    if [ -f "$dir/$1.pid" ]; then
        kill "$(cat "$dir/$1.pid")" 2>/dev/null || true
        rm -f "$dir/$1.pid"
    fi
}

wait_for() {
    for _ in $(seq 1 60); do
        if curl -s -o /dev/null "$1"; then return 0; fi
        sleep 1
    done
    echo "run-servers: $2 did not start, see $dir/$2.log" >&2
    return 1
}

case "${1:-}" in
start)
    mkdir -p "$dir"
    if [ ! -f "$dir/server.crt" ]; then
        openssl req -x509 -newkey rsa:2048 -nodes -days 825 -subj "/CN=localhost" \
            -addext "subjectAltName=DNS:localhost,IP:127.0.0.1" \
            -keyout "$dir/server.key" -out "$dir/server.crt" 2>/dev/null
    fi
    if ! cmp -s "$dir/server.crt" "$trusted"; then
        cp "$dir/server.crt" "$trusted"
        update-ca-certificates >/dev/null 2>&1
    fi
    dll="$here/bin/Debug/net10.0/Server.dll"
    if [ ! -f "$dll" ]; then
        dotnet build "$here/Server.csproj" -v q -nologo >/dev/null
    fi
    stop_pid moto
    stop_pid server
    moto_server -H 127.0.0.1 -p "$s3port" >"$dir/moto.log" 2>&1 &
    echo $! >"$dir/moto.pid"
    dotnet "$dll" --Port="$port" --Certificate="$dir/server.crt" --Key="$dir/server.key" \
        --Database="$dir/server.db" --S3ServiceURL="http://127.0.0.1:$s3port" >"$dir/server.log" 2>&1 &
    echo $! >"$dir/server.pid"
    wait_for "http://127.0.0.1:$s3port/" moto
    wait_for "https://localhost:$port/" server
    ;;
stop)
    stop_pid server
    stop_pid moto
    ;;
env)
    echo "export AWS_ENDPOINT_URL_S3=http://127.0.0.1:$s3port"
    ;;
*)
    echo "usage: $0 start|stop|env" >&2
    exit 2
    ;;
esac
