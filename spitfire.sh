#!/usr/bin/env bash
# Builds Spitfire; "test" runs every test.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Spitfire.slnx -nologo -v q
case "${1:-}" in
  test) dotnet test Spitfire.slnx --no-build -nologo ;;
  *) echo "usage: $0 test"; exit 2 ;;
esac
