#!/usr/bin/env python3
"""STAND-IN for the UPS (a device): answers the service on one end of a socat pty pair.

  upssim.py run PTY STATEDIR      serve; every line received is appended to STATEDIR/received.log
  upssim.py set STATEDIR KEY=VALUE ...    change the state while it runs (u2.KEY for unit 2 only)

State keys: mains (ok/fail), battery (volts: 12 V block on a standby UPS, per cell on an on-line
one), battery_low, fault, test, shutdown, beeper (0/1), online (0/1, flag 4 = not online), load (%),
input, output, fault_voltage, frequency, temperature, error (Q5 error code), answer (0 = silent,
the UPS switched off or unplugged).

Replies have the sizes the service checks: Q1 47 bytes, I 39, F 22, Q5 22 (binary), Q2 10; in chain
mode every frame carries a unit byte 1-4 before the CR. Commands act as on a UPS: T (10 s test),
TL (until battery low), Tnn (nn minutes), CT, Q (beeper), Snn / S.n (shutdown flag, output off
when the delay runs out), SnnRmmmm (back on mmmm minutes later), C (cancel). JBUS (Modbus RTU)
reads (function 3) and writes (function 6) with a valid CRC are answered; others are logged.
"""
import json, os, struct, sys, time

DEFAULT = dict(mains="ok", battery=13.5, battery_low=0, fault=0, test=0, shutdown=0, beeper=0,
               online=0, load=25, input=220.0, output=220.0, fault_voltage=220.0, frequency=50.0,
               temperature=25.0, error=0, answer=1)


def load(statedir):
    path = os.path.join(statedir, "state.json")
    try:
        with open(path) as f:
            return json.load(f)
    except (OSError, ValueError):
        return {}


def save(statedir, state):
    path = os.path.join(statedir, "state.json")
    with open(path + ".tmp", "w") as f:
        json.dump(state, f)
    os.replace(path + ".tmp", path)


def unit_state(state, unit):
    s = dict(DEFAULT)
    s.update({k: v for k, v in state.items() if "." not in k})
    s.update({k.split(".", 1)[1]: v for k, v in state.items() if k.startswith("u%d." % unit)})
    return s


def flags(s):
    return "".join("1" if bool(int(v)) else "0" for v in (
        s["mains"] == "fail", s["battery_low"], 0, s["fault"], not int(s["online"]),
        s["test"], s["shutdown"], s["beeper"]))


def q1(s):
    vin = 0.0 if s["mains"] == "fail" else float(s["input"])
    vout = 0.0 if s.get("off") else float(s["output"])
    bat = float(s["battery"])
    bat = "%04.1f" % bat if bat >= 10 else "%4.2f" % bat
    return "(%05.1f %05.1f %05.1f %03d %04.1f %s %04.1f %s\r" % (
        vin, vout, float(s["fault_voltage"]), int(s["load"]), float(s["frequency"]), bat,
        float(s["temperature"]), flags(s))


def crc16(data):
    crc = 0xFFFF
    for b in data:
        crc ^= b
        for _ in range(8):
            crc = (crc >> 1) ^ 0xA001 if crc & 1 else crc >> 1
    return bytes([crc & 0xFF, crc >> 8])


class Simulator:
    def __init__(self, pty, statedir):
        self.statedir = statedir
        self.fd = os.open(pty, os.O_RDWR | os.O_NOCTTY)
        self.timers = {}  # (unit, name) -> (deadline, action)

    def log(self, text):
        with open(os.path.join(self.statedir, "received.log"), "a") as f:
            f.write("%s %s\n" % (time.strftime("%H:%M:%S"), text))

    def change(self, unit, **values):
        state = load(self.statedir)
        prefix = "" if unit == 0 else "u%d." % unit
        state.update({prefix + k: v for k, v in values.items()})
        save(self.statedir, state)

    def after(self, unit, name, minutes, action):
        self.timers[(unit, name)] = (time.time() + minutes * 60, action)

    def run(self):
        os.set_blocking(self.fd, False)
        buffer = b""
        while True:
            self.tick()
            chunk = self.read()
            if chunk:
                time.sleep(0.03)
                buffer = self.handle(buffer + chunk + self.read())
            else:
                time.sleep(0.02)

    def read(self):
        try:
            return os.read(self.fd, 256)
        except OSError:
            return b""

    def tick(self):
        now = time.time()
        for key, (deadline, action) in list(self.timers.items()):
            if now >= deadline:
                del self.timers[key]
                action()

    def handle(self, buffer):
        if len(buffer) >= 8 and 1 <= buffer[0] <= 247 and buffer[1] in (3, 6) and crc16(buffer[:6]) == buffer[6:8]:
            self.jbus(buffer[:8])
            return buffer[8:]
        while b"\r" in buffer:
            frame, buffer = buffer.split(b"\r", 1)
            self.command(frame)
        return buffer

    def jbus(self, frame):
        slave, function, address, count = frame[0], frame[1], frame[2] << 8 | frame[3], frame[4] << 8 | frame[5]
        self.log("JBUS %s crc-ok" % frame.hex(" "))
        if not int(unit_state(load(self.statedir), 1)["answer"]):
            return
        if function == 3:
            s = unit_state(load(self.statedir), 1)
            words = [int(float(s["input"]) * 10), int(float(s["output"]) * 10), int(s["load"])] + [0] * count
            body = bytes([slave, 3, 2 * count]) + b"".join(struct.pack(">H", w & 0xFFFF) for w in words[:count])
        else:
            body = frame[:6]
        os.write(self.fd, body + crc16(body))

    def command(self, frame):
        text = frame.decode("latin-1")
        unit = 0
        if len(frame) >= 2 and 1 <= frame[-1] <= 4:
            unit, text = frame[-1], frame[:-1].decode("latin-1")
            self.log("%s unit %d" % (text, unit))
        else:
            self.log(text)
        s = unit_state(load(self.statedir), unit or 1)
        if not int(s["answer"]):
            return
        reply = None
        if text == "Q1":
            reply = q1(s)
        elif text == "Q2":
            reply = "(" + flags(s) + "\r"
        elif text == "I":
            reply = "#%-15s %-10s %-10s\r" % ("SIMULATED", "UPS-SIM", "V1.0")
        elif text == "F":
            reply = "#%05.1f %03d %05.2f %04.1f\r" % (220.0, 4, 12.0 if int(s["online"]) == 0 else 2.25, 50.0)
        elif text == "Q5":
            words = [0] * 10
            words[6] = int(s["error"])
            os.write(self.fd, b"(" + b"".join(struct.pack(">H", w) for w in words) + b"\r")
        elif text == "Q":
            self.change(unit, beeper=0 if int(s["beeper"]) else 1)
        elif text == "T":
            self.test(unit, 10 / 60)
        elif text == "TL":
            self.test(unit, None)
        elif len(text) == 3 and text[0] == "T" and text[1:].isdigit():
            self.test(unit, int(text[1:]))
        elif text == "CT":
            self.timers.pop((unit, "test"), None)
            self.change(unit, test=0)
        elif text.startswith("S") and len(text) in (3, 8):
            delay = 0.1 * int(text[2]) if text[1] == "." else int(text[1:3])
            restore = int(text[4:8]) if len(text) == 8 and text[3] == "R" else None
            self.change(unit, shutdown=1)
            self.after(unit, "shutdown", delay, lambda: self.power_off(unit, restore))
        elif text == "C":
            self.timers.pop((unit, "shutdown"), None)
            self.timers.pop((unit, "restore"), None)
            self.change(unit, shutdown=0, off=0)
        if reply is not None:
            os.write(self.fd, reply.encode("latin-1"))

    def test(self, unit, minutes):
        self.change(unit, test=1)
        if minutes is None:
            self.timers.pop((unit, "test"), None)
        else:
            self.after(unit, "test", minutes, lambda: self.change(unit, test=0))

    def power_off(self, unit, restore):
        self.change(unit, off=1)
        if restore is not None:
            self.after(unit, "restore", restore, lambda: self.change(unit, off=0, shutdown=0))


def main(argv):
    if len(argv) >= 3 and argv[0] == "run":
        os.makedirs(argv[2], exist_ok=True)
        Simulator(argv[1], argv[2]).run()
    elif len(argv) >= 2 and argv[0] == "set":
        state = load(argv[1])
        for pair in argv[2:]:
            key, value = pair.split("=", 1)
            state[key] = value
        save(argv[1], state)
    else:
        sys.exit(__doc__)


if __name__ == "__main__":
    main(sys.argv[1:])
