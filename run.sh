#!/usr/bin/env bash
# bash run.sh test   builds the program and runs all tests
# bash run.sh start [MODEL]  builds the program and starts it on this DISPLAY, with the stand-in
#                           radio (stubs/radio.py) as MODEL, the current model when none is given
set -e
cd "$(dirname "$0")"
pkgs="mono-complete xvfb xauth gcc libc6-dev python3 cups printer-driver-cups-pdf poppler-utils"
if ! dpkg -s $pkgs >/dev/null 2>&1; then
    apt-get update -q
    DEBIAN_FRONTEND=noninteractive apt-get install -y -q $pkgs
fi
# The stand-in radio's line is a pseudo-terminal: stubs/ptyline.c answers its modem ioctls, and
# the radio lists its port in Mono's registry, kept here.
stubs=$PWD/stubs
mkdir -p stubs/bin
gcc -shared -fPIC -o stubs/bin/ptyline.so stubs/ptyline.c -ldl
export LD_PRELOAD=$stubs/bin/ptyline.so MONO_REGISTRY_PATH=$stubs/bin/registry
# The printer: CUPS with the cups-pdf printer, which writes each job as a PDF under ~/PDF.
lpstat -r | grep -qx "scheduler is running" || cupsd
until lpstat -r | grep -qx "scheduler is running"; do sleep 0.2; done
if ! lpstat -d 2>/dev/null | grep -q "system default destination:"; then
    lpadmin -p PDF -v cups-pdf:/ -E -m lsb/usr/cups-pdf/CUPS-PDF_opt.ppd 2>/dev/null
    lpadmin -d PDF
fi
case "$1" in
    test)
        xvfb-run -a dotnet test wfintegrationFramework.slnx
        ;;
    start)
        dotnet build src
        # model.xml and language.xml are read from the working directory
        cd src/bin/Debug/net48
        model=${2:-$(sed -n 's:.*<cur>\(.*\)</cur>.*:\1:p' model.xml)}
        : > "$stubs/bin/radio.port"
        python3 "$stubs/radio.py" "$model" model.xml > "$stubs/bin/radio.port" &
        radio=$!
        trap 'kill $radio' EXIT
        until [ -s "$stubs/bin/radio.port" ]; do sleep 0.1; done
        mono wfintegrationFramework.exe
        ;;
    *)
        echo "usage: bash run.sh test|start" >&2
        exit 2
        ;;
esac
