#!/bin/bash
# Builds the native stand-ins of stubs/ into bin/, where Mono finds them for every exe and the tests.
set -e
cd "$(dirname "$0")"
mkdir -p ../bin
for lib in PBRDServiceAPI PBManagementHelper wininet psapi; do
    gcc -shared -fPIC -O2 -Wall -o ../bin/lib$lib.so $lib.c
done
# The management-client service imports the scanner library as PBRDServiceAPI.DLL.
ln -sf libPBRDServiceAPI.so ../bin/libPBRDServiceAPI.DLL.so
# The management-client service looks for its communication application by process name, and a
# Mono program's process name is that of the runtime binary: the stand-in runs under a copy of it.
cp "$(readlink -f "$(command -v mono)")" ../bin/PrecisionCommunicationApp
