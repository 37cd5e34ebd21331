#!/usr/bin/env bash
# One entry for the project: `bash run.sh test` installs what the build and tests need, builds the
# solution and runs the tests under Mono.
set -euo pipefail
cd "$(dirname "$0")"

APT_PACKAGES="mono-devel libmono-system-windows-forms4.0-cil libmono-system-servicemodel4.0a-cil
  libmono-sqlite4.0-cil libsqlite3-0 sqlite3 libgdiplus xvfb xauth"

install() {
  local missing=""
  for p in $APT_PACKAGES; do
    dpkg -s "$p" >/dev/null 2>&1 || missing="$missing $p"
  done
  if [ -n "$missing" ]; then
    local sudo=""; [ "$(id -u)" = 0 ] || sudo=sudo
    $sudo apt-get update -q
    DEBIAN_FRONTEND=noninteractive $sudo apt-get install -y -q $missing
  fi
}

display() {
  if [ -z "${DISPLAY:-}" ]; then
    export DISPLAY=:99
    pgrep -f "Xvfb :99" >/dev/null || { Xvfb :99 -screen 0 1280x1024x24 >/dev/null 2>&1 & sleep 1; }
  fi
}

export MONO_IOMAP=all
case "${1:-test}" in
  test)
    install
    display
    dotnet test Zaldevex.sln
    ;;
  *)
    echo "usage: bash run.sh test" >&2
    exit 2
    ;;
esac
