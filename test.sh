#!/usr/bin/env bash
# Builds everything and runs all tests against Azurite and the management stand-in.
set -euo pipefail
cd "$(dirname "$0")"
. stubs/services.sh
install_packages
dotnet build EasyAzure.slnx -c Release
trap stop_services EXIT
start_services
MONO_IOMAP=all xvfb-run -a dotnet test tests/Tests.csproj -c Release --no-build "$@"
