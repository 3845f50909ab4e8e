#!/usr/bin/env bash
# bash run.sh test   builds the program and runs all tests
# bash run.sh start  builds the program and starts it on this DISPLAY
set -e
cd "$(dirname "$0")"
pkgs="mono-complete xvfb xauth"
if ! dpkg -s $pkgs >/dev/null 2>&1; then
    apt-get update -q
    DEBIAN_FRONTEND=noninteractive apt-get install -y -q $pkgs
fi
case "$1" in
    test)
        xvfb-run -a dotnet test wfintegrationFramework.slnx
        ;;
    start)
        dotnet build src
        # model.xml and language.xml are read from the working directory
        cd src/bin/Debug/net48
        mono wfintegrationFramework.exe
        ;;
    *)
        echo "usage: bash run.sh test|start" >&2
        exit 2
        ;;
esac
