#!/usr/bin/env python3
"""Stand-in for the radio, a device: python3 stubs/radio.py MODEL MODEL_XML

Opens a pseudo-terminal in raw mode and prints the path of its far end. While it runs it lists
that path as a COM port in Mono's registry (under $MONO_REGISTRY_PATH), as a plugged-in USB cable
would, and takes it out when it stops. It answers on the line with the bytes that MODEL's
agrement in MODEL_XML gives; where MODEL's linesingle is not 0 it first echoes every byte it
receives, as the single-wire cable does. Its memory starts blank (all FF) and lasts while it runs.
"""
import os
import pty
import signal
import sys
import tty
import xml.etree.ElementTree as ET

MODEL_REQUEST = bytes([0x55, 0x01, 0x00, 0x00])


def hexbytes(text):
    return bytes(int(b, 16) for b in text.split(' '))


def registry_values():
    folder = os.path.join(os.environ.get('MONO_REGISTRY_PATH', '/etc/mono/registry'),
                          'LocalMachine', 'hardware', 'devicemap', 'serialcomm')
    os.makedirs(folder, exist_ok=True)
    return os.path.join(folder, 'values.xml')


def list_port(path, plugged):
    values = registry_values()
    root = ET.parse(values).getroot() if os.path.exists(values) else ET.Element('values')
    for value in root.findall('value'):
        if value.get('name') == path:
            root.remove(value)
    if plugged:
        value = ET.SubElement(root, 'value', name=path, type='string')
        value.text = path
    ET.ElementTree(root).write(values)


def main():
    name, model_xml = sys.argv[1], sys.argv[2]
    model = ET.parse(model_xml).getroot().find(name)
    agrement = model.find('agrement')
    conn = {}
    for step in ('firstconn', 'secondconn', 'thridconn'):
        conn[hexbytes(agrement.find(step).text)] = hexbytes(agrement.find(step + 're').text)
    readhead = int(agrement.find('readhead').text, 16)
    writehead = int(agrement.find('writehead').text, 16)
    response = bytes([int(agrement.find('response').text, 16)])
    exitconn = int(agrement.find('exitconn').text, 16)
    echo = model.find('cominfo').find('linesingle').text.strip() != '0'
    identity = bytes([0x08, 0x09, 0x03, 0x01]) if name == 'AD-30-V' else bytes([0x00, 0x08, 0x09, 0x03])
    memory = bytearray(b'\xff' * 0x20000)

    master, slave = pty.openpty()
    tty.setraw(slave)
    path = os.ttyname(slave)
    list_port(path, True)

    def stop(*_):
        list_port(path, False)
        sys.exit(0)
    signal.signal(signal.SIGTERM, stop)
    signal.signal(signal.SIGINT, stop)
    print(path, flush=True)

    buf = b''
    programming = False
    while True:
        data = os.read(master, 4096)
        if echo:
            os.write(master, data)
        buf += data
        while buf:
            head = buf[0]
            known = [c for c in list(conn) + [MODEL_REQUEST] if c[0] == head]
            if known:
                command = known[0]
                if len(buf) < len(command):
                    break
                if buf[:len(command)] == command:
                    if command == MODEL_REQUEST:
                        os.write(master, identity)
                    else:
                        os.write(master, conn[command])
                        programming = True
                    buf = buf[len(command):]
                    continue
            elif programming and head in (readhead, writehead):
                if len(buf) < 4:
                    break
                start = (buf[1] * 256 + buf[2]) * 2
                n = buf[3]
                if head == readhead:
                    os.write(master, buf[:4] + bytes(memory[start:start + n]))
                    buf = buf[4:]
                    continue
                if len(buf) < 4 + n:
                    break
                memory[start:start + n] = buf[4:4 + n]
                os.write(master, response)
                buf = buf[4 + n:]
                continue
            elif head == exitconn:
                programming = False
            buf = buf[1:]


if __name__ == '__main__':
    main()
