#!/bin/bash
# Stand-in for IIS: starts fastcgi-mono-server4 with the site in src/ behind nginx on loopback, until stopped.
cd "$(dirname "$0")/.."
trap 'kill $(jobs -p) 2>/dev/null' EXIT
fastcgi-mono-server4 /applications=/:"$PWD/src" /socket=tcp:127.0.0.1:9000 &
nginx -c "$PWD/stubs/nginx.conf" &
echo "SignalRChat: http://127.0.0.1:8080/"
wait
