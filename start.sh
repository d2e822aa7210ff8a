#!/usr/bin/env bash
# Starts the add-in in the WordHost example: lays out a data root from data/ when there is none,
# builds, then runs WordHost under Mono.
set -e
cd "$(dirname "$0")"
ROOT="${SYSAVEL_ROOT:-$HOME/.calritix-root}"
[ -f "$ROOT/sysavel/Common.sdf" ] || bash data/layout.sh "$ROOT"
dotnet build stubs/WordHost/WordHost.csproj -v q -nologo
MONO_IOMAP=all SYSAVEL_ROOT="$ROOT" MONO_HELP_VIEWER="${MONO_HELP_VIEWER:-xchm}" \
  exec mono stubs/WordHost/bin/Debug/net48/WordHost.exe
