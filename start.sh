#!/usr/bin/env bash
# Starts the phone (stubs/device) with a clean temporary HOME, where the app keeps its database.
set -e
cd "$(dirname "$0")"
dotnet build stubs/device -nologo -v q >&2
export HOME="$(mktemp -d)"
mkdir -p "$HOME/Documents"
exec dotnet stubs/device/bin/Debug/net10.0/device.dll
