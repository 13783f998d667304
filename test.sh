#!/usr/bin/env bash
# Installs what is missing (Mono, Xvfb), builds the tool, the stand-ins and the tests, and runs the
# tests under Mono on a virtual X display, with a home folder and a registry of their own.
set -eu
cd "$(dirname "$0")"
if ! command -v mono >/dev/null || ! command -v xvfb-run >/dev/null; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-complete xvfb >/dev/null
fi
dotnet build Excel2FLD.slnx -nologo -v q
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
tmp=$(mktemp -d)
set +e
HOME=$tmp MONO_IOMAP=all MONO_REGISTRY_PATH=$tmp/registry timeout 1800 xvfb-run -a -s "-screen 0 1280x1024x24" \
  mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" tests/bin/Debug/net48/Tests.dll -xml "$tmp/results.xml"
rc=$?
count() { grep -o " $1=\"[0-9]*\"" "$tmp/results.xml" | head -1 | tr -dc 0-9; }
[ -f "$tmp/results.xml" ] && echo "Tests: $(count passed) passed, $(count failed) failed"
exit $rc
