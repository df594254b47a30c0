#!/bin/sh
# Builds every project and runs the tests under Mono (see README).
set -e
cd "$(dirname "$0")"
dotnet build MasterTool.sln -c Release -nologo -v q
export MONO_IOMAP=all
# each run keeps the user settings, registry options and temporary files the tests write to itself
export XDG_CONFIG_HOME="$(mktemp -d)" MONO_REGISTRY_PATH="$(mktemp -d)" TMPDIR="$(mktemp -d)"
chmod 755 "$TMPDIR" # a test runs a tool as another user from there
xvfb-run -a mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" bin/Tests/Tests.dll -noshadow -parallel none -appdomains denied "$@"
