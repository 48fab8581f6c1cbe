#!/usr/bin/env bash
# Stops what start-service.sh started: the service (its host calls OnStop), the simulator, socat.
# Usage: stubs/stop-service.sh [INSTALL_DIR]      (default: bin/)
root=$(cd "$(dirname "$0")/.." && pwd)
run="$(cd "${1:-$root/bin}" && pwd)/run"
for name in service upssim socat; do
    [ -f "$run/$name.pid" ] || continue
    pid=$(cat "$run/$name.pid")
    kill "$pid" 2>/dev/null
    for _ in $(seq 100); do kill -0 "$pid" 2>/dev/null || break; sleep 0.1; done
    kill -9 "$pid" 2>/dev/null
    rm -f "$run/$name.pid"
done
# the USB serial port that start-service.sh plugged in
[ "$(readlink /dev/ttyUSB0)" = "$run/ups-service" ] && rm -f /dev/ttyUSB0
exit 0
