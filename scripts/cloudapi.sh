#!/bin/bash
# Starts the stand-in for the store's cloud API (stubs/CloudApi, built) on 127.0.0.1:5401 in the
# background unless it answers already, and waits until it does.
cd "$(dirname "$0")/.."
url=http://127.0.0.1:5401/api/client/version
curl -sf $url >/dev/null && exit 0
nohup dotnet run --no-build --project stubs/CloudApi >cloudapi.log 2>&1 &
timeout 60 sh -c "until curl -sf $url >/dev/null; do sleep 1; done"
