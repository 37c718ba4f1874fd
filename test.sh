#!/bin/bash
# Installs what is missing (Mono, Xvfb, gcc), builds every part and runs all tests under Mono.
# Prints "N passed, N failed" and exits non-zero when a step or a test fails.
set -e
cd "$(dirname "$0")"
if ! command -v mono-service >/dev/null || ! command -v resgen >/dev/null || ! command -v xvfb-run >/dev/null || ! command -v xauth >/dev/null || ! command -v gcc >/dev/null; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-complete xvfb xauth gcc >/dev/null
fi
bash stubs/build.sh
dotnet build Fingerprint.slnx -nologo -v q
export MONO_IOMAP=all MONO_REGISTRY_PATH="$PWD/bin/registry"
runner="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
set +e
rm -f bin/results.xml
timeout 1500 xvfb-run -a mono "$runner" bin/Tests.dll -noshadow -parallel none -xml bin/results.xml
python3 - bin/results.xml <<'PY'
import sys, xml.etree.ElementTree as ET
r = ET.parse(sys.argv[1]).getroot()
passed = sum(int(a.get('passed', 0)) for a in r.iter('assembly'))
failed = sum(int(a.get('failed', 0)) + int(a.get('errors', 0)) for a in r.iter('assembly'))
print('%d passed, %d failed' % (passed, failed))
sys.exit(1 if failed or not passed else 0)
PY
