#!/bin/bash
# Builds everything and runs the tests against Redis, RabbitMQ and the cloud API stand-in.
set -e
cd "$(dirname "$0")/.."
scripts/hosts.sh
dotnet build FenroRix.slnx -v q -nologo
scripts/cloudapi.sh
dotnet test FenroRix.slnx --no-build
