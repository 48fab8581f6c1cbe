#!/usr/bin/env bash
# Starts the monitoring service "RalteTix" here, with the stand-ins for what Linux lacks: the UPS
# simulator on one end of a socat pty pair (the serial cable), the machine row of config.co pointed
# at the other end (as a settings change would), the ttyshim for the cable's modem lines, and
# Debian's mono-service as the service host. Everything it starts is recorded under INSTALL_DIR/run.
# Usage: stubs/start-service.sh [INSTALL_DIR]      (default: bin/)
set -euo pipefail
root=$(cd "$(dirname "$0")/.." && pwd)
dir=$(cd "${1:-$root/bin}" && pwd)
run="$dir/run"
mkdir -p "$run"

socat "pty,link=$run/ups-service,raw,echo=0" "pty,link=$run/ups-device,raw,echo=0" > "$run/socat.log" 2>&1 &
echo $! > "$run/socat.pid"
for _ in $(seq 50); do [ -e "$run/ups-service" ] && [ -e "$run/ups-device" ] && break; sleep 0.1; done
python3 "$root/stubs/UpsSimulator/upssim.py" run "$run/ups-device" "$run" > "$run/upssim.log" 2>&1 &
echo $! > "$run/upssim.pid"

# Machine row (line 2): "Name,Protocol,Port,Unit,Baud" - the port becomes the service's pty end. A row
# on "USB" keeps it, and the pty is plugged in as the UPS's USB serial port /dev/ttyUSB0 instead.
python3 - "$dir/config.co" "$run/ups-service" <<'PY'
import os, sys
path, port = sys.argv[1], sys.argv[2]
lines = open(path, newline="").read().split("\r\n")
row = lines[2].split(",")
if row[2] == "USB":
    if os.path.lexists("/dev/ttyUSB0"): os.remove("/dev/ttyUSB0")
    os.symlink(port, "/dev/ttyUSB0")
elif len(row) == 5:
    row[2] = port
    lines[2] = ",".join(row)
open(path, "w", newline="").write("\r\n".join(lines))
PY

cd "$dir"
MONO_IOMAP=all LD_PRELOAD="$dir/ttyshim.so" mono-service --no-daemon -l:"$run/service.lock" UPSConsoleApplication.exe > "$run/service.log" 2>&1 &
echo $! > "$run/service.pid"
echo "service started in $dir (simulator state: $run/state.json, received: $run/received.log)"
