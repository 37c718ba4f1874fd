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
