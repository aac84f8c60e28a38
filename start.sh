#!/usr/bin/env bash
# Starts RalnoNix with the radio stand-in from stubs/: a socat pty pair, the stand-in radio on one
# end, and the program, with the cable's modem lines (stubs/ptyline), to open the other end.
set -e
cd "$(dirname "$0")"
dotnet build RalnoNix.slnx -nologo -v q
dir=/tmp/ralnonix
mkdir -p $dir
trap 'kill $(jobs -p) 2>/dev/null' EXIT
socat pty,raw,echo=0,link=$dir/A pty,raw,echo=0,link=$dir/B &
sleep 1
mono stubs/RadioStub/bin/Debug/net48/RadioStub.exe $dir/A $dir/radio.bin &
echo "Type $dir/B into the port box."
LD_PRELOAD=$PWD/stubs/ptyline/ptyline.so mono src/bin/Debug/net48/RalnoNix.exe
