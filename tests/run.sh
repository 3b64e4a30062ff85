#!/bin/bash
# Builds the site and the tests, starts the site, runs the tests against it and stops the site.
set -e
cd "$(dirname "$0")/.."
(cd src && npm ci)
dotnet build src
dotnet build tests
stubs/start.sh &
trap "kill $!" EXIT
for i in {1..60}; do curl -sfo /dev/null http://127.0.0.1:8080/ && break; sleep 1; done
mono "$(dotnet nuget locals global-packages -l | cut -d' ' -f2)xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" tests/bin/Debug/net48/SignalRChat.Tests.dll
