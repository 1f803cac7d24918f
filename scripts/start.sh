#!/bin/bash
# Starts Redis, RabbitMQ, the cloud API stand-in and the desk service on http://localhost:5400.
set -e
cd "$(dirname "$0")/.."
scripts/hosts.sh
dotnet build FenroRix.slnx -v q -nologo
scripts/cloudapi.sh
# Common's SettingHelper reads *setting*.json from the working directory.
cd FenroRix.BrideTro.Web.Entry
exec dotnet run --no-build
