#!/usr/bin/env bash
# Starts the tool under Mono with the stand-ins of stubs/, building it first when needed.
# Arguments are passed on: a workbook to open, -en, -server.
set -e
cd "$(dirname "$0")"
top=$PWD
if [ -z "$DISPLAY" ]; then
  echo "An X display is needed: set DISPLAY, or start this under xvfb-run." >&2
  exit 1
fi
[ -f src/bin/Debug/net48/MAVS_Excel2FLD.exe ] && [ -f stubs/viewer/BIN/MicroAVS.exe ] \
  || dotnet build Excel2FLD.slnx >&2
# The viewer's install key (Params.mavsexe_regkey) with DIR at the viewer stand-in's folder
key=".registry/LocalMachine/software/dortelio systems/microavs/20.0"
mkdir -p "$key"
echo "<values><value name=\"DIR\" type=\"string\">$top/stubs/viewer</value></values>" > "$key/values.xml"
export MONO_REGISTRY_PATH="$top/.registry" MONO_IOMAP=all PATH="$top/stubs/hh:$PATH"
exec mono src/bin/Debug/net48/MAVS_Excel2FLD.exe "$@"
