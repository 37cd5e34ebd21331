#!/usr/bin/env bash
# One entry for the project: `bash run.sh test` installs what the build and tests need, builds the
# solution and runs the tests under Mono. `bash run.sh services` starts the stand-ins the program
# and libraries talk to in the background: Azurite (blob storage), maildev (SMTP) and the
# online-service stand-in.
# `bash run.sh start [user] [serial] [section] [true|false]` starts the program on the display.
# `bash run.sh example data|backup|forms [arguments]` runs one of the libraries' examples.
set -euo pipefail
cd "$(dirname "$0")"

APT_PACKAGES="mono-devel libmono-system-windows-forms4.0-cil libmono-system-servicemodel4.0a-cil
  libmono-sqlite4.0-cil libsqlite3-0 sqlite3 libgdiplus xvfb xauth gcc libc6-dev unixodbc libsqliteodbc"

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
  install_azurite
  install_maildev
  register_odbc
}

# The ODBC driver names the code writes (OdbcConnectionHelper), registered with unixODBC against
# SQLite's ODBC driver, which opens the database file named by the connection's Database.
ODBC_DRIVERS=("Microsoft Access Driver (*.mdb, *.accdb)" "ODBC Driver 13 for SQL Server")

register_odbc() {
  local sudo="" lib name
  [ "$(id -u)" = 0 ] || sudo=sudo
  lib=$(dpkg -L libsqliteodbc | grep '/libsqlite3odbc.so$')
  for name in "${ODBC_DRIVERS[@]}"; do
    odbcinst -q -d -n "$name" >/dev/null 2>&1 ||
      printf '[%s]\nDescription=SQLite 3 ODBC driver\nDriver=%s\n' "$name" "$lib" | $sudo odbcinst -i -d -r >/dev/null
  done
}

# Azurite comes from npm into .tools/ (not committed).
AZURITE_VERSION=3.37.0
AZURITE=.tools/azurite/node_modules/.bin/azurite-blob

install_azurite() {
  grep -qs "\"version\": \"$AZURITE_VERSION\"" .tools/azurite/node_modules/azurite/package.json ||
    npm install --prefix .tools/azurite --no-audit --no-fund --loglevel=error "azurite@$AZURITE_VERSION"
}

# maildev, an SMTP server with a web API to read what it got, comes from npm into .tools/ too.
MAILDEV_VERSION=3.0.0
MAILDEV=.tools/maildev/node_modules/.bin/maildev

install_maildev() {
  grep -qs "\"version\": \"$MAILDEV_VERSION\"" .tools/maildev/node_modules/maildev/package.json ||
    npm install --prefix .tools/maildev --no-audit --no-fund --loglevel=error "maildev@$MAILDEV_VERSION"
}

# Waits up to a minute for a line in a log file, while the process of the pid file runs.
wait_for() {
  for _ in $(seq 60); do
    grep -qs "$2" "$1" && return 0
    kill -0 "$(cat "$3")" 2>/dev/null || break
    sleep 1
  done
  echo "not started, see $1" >&2
  return 1
}

# Starts Azurite on 127.0.0.1:10000 (data in .tools/azurite-data) in the background unless its pid
# file names a running process; the backup example needs no more.
azurite() {
  install_azurite
  mkdir -p .tools/azurite-data
  if ! kill -0 "$(cat .tools/azurite.pid 2>/dev/null)" 2>/dev/null; then
    : > .tools/azurite.log
    nohup "$AZURITE" --blobHost 127.0.0.1 --blobPort 10000 --location .tools/azurite-data \
      --skipApiVersionCheck --loose >> .tools/azurite.log 2>&1 &
    echo $! > .tools/azurite.pid
    wait_for .tools/azurite.log "successfully listens" .tools/azurite.pid
  fi
}

# Starts Azurite (as azurite does), maildev with SMTP on
# 127.0.0.1:1025 (tests/App.config's mailSettings) and its web API on 127.0.0.1:1080, and the
# online-service stand-in (address in stubs/ZaldevexOnlineService/App.config) in the background,
# each unless its pid file names a running process. Logs and pid files: .tools/azurite.*,
# .tools/maildev.* and .tools/online-service.*.
services() {
  azurite
  install_maildev
  # maildev takes STARTTLS, unannounced, with its SMTP library's own certificate for localhost.
  # Mono's SmtpClient speaks TLS 1.0 there, whose signatures OpenSSL 3 signs at security level 0
  # only.
  if ! kill -0 "$(cat .tools/maildev.pid 2>/dev/null)" 2>/dev/null; then
    : > .tools/maildev.log
    NODE_OPTIONS=--tls-cipher-list=DEFAULT@SECLEVEL=0 nohup "$MAILDEV" --ip 127.0.0.1 --smtp 1025 \
      --web-ip 127.0.0.1 --web 1080 >> .tools/maildev.log 2>&1 &
    echo $! > .tools/maildev.pid
    wait_for .tools/maildev.log "MailDev API running" .tools/maildev.pid
  fi
  dotnet build stubs/ZaldevexOnlineService/ZaldevexOnlineService.csproj -nologo -v q
  # A stand-in still running on files a build has replaced since it started is started anew.
  if [ -n "$(find stubs/ZaldevexOnlineService/bin -newer .tools/online-service.pid 2>/dev/null | head -1)" ]; then
    local old; old=$(cat .tools/online-service.pid)
    kill "$old" 2>/dev/null || true
    while kill -0 "$old" 2>/dev/null; do sleep 0.2; done
  fi
  if ! kill -0 "$(cat .tools/online-service.pid 2>/dev/null)" 2>/dev/null; then
    : > .tools/online-service.log
    nohup mono stubs/ZaldevexOnlineService/bin/Debug/net48/ZaldevexOnlineService.exe >> .tools/online-service.log 2>&1 &
    echo $! > .tools/online-service.pid
    wait_for .tools/online-service.log "listening on" .tools/online-service.pid
  fi
}

display() {
  if [ -z "${DISPLAY:-}" ]; then
    export DISPLAY=:99
    pgrep -f "Xvfb :99" >/dev/null || { Xvfb :99 -screen 0 1280x1024x24 >/dev/null 2>&1 & sleep 1; }
  fi
}

# Makes the database and workgroup files in db/ of the current folder, a build folder, from the
# shipped SQL when missing (the build puts its settings file there, naming db/Zaldevex.mdb and
# db/Zaldevex.mdw).
database() {
  mkdir -p db
  [ -f db/Zaldevex.mdw ] || sqlite3 -bail db/Zaldevex.mdw < Workgroup.sql || { rm -f db/Zaldevex.mdw; exit 1; }
  [ -f db/Zaldevex.mdb ] || sqlite3 -bail db/Zaldevex.mdb < Schema.sql || { rm -f db/Zaldevex.mdb; exit 1; }
}

# Builds the program, makes its database beside it and runs it from there under Mono with the
# arguments given.
start() {
  dotnet build ZaldevexBackup/ZaldevexBackup.csproj -nologo -v q
  cd ZaldevexBackup/bin/Debug/net48
  database
  exec mono ZaldevexBackup.exe "$@"
}

# Builds the example of examples/<name> (data, backup or forms) and runs it under Mono with the
# arguments given: backup from here, so the files named are found; data and forms from their
# build folder, on the database made there as for the program.
example() {
  local name=$1
  shift
  dotnet build "examples/$name/${name^}Example.csproj" -nologo -v q
  local exe=$PWD/examples/$name/bin/Debug/net48/${name^}Example.exe
  if [ "$name" != backup ]; then
    cd "examples/$name/bin/Debug/net48"
    database
  fi
  exec mono "$exe" "$@"
}

export MONO_IOMAP=all
case "${1:-test}" in
  test)
    install
    dotnet build Zaldevex.sln -nologo
    services
    display
    dotnet test Zaldevex.sln --no-build
    ;;
  services)
    install
    services
    ;;
  start)
    shift
    install
    services
    display
    start "$@"
    ;;
  example)
    shift
    case "${1:-}" in
      data|backup|forms) ;;
      *) echo "usage: bash run.sh example data|backup|forms [arguments]" >&2; exit 2 ;;
    esac
    install
    if [ "$1" = backup ]; then azurite; fi
    if [ "$1" = forms ]; then display; fi
    example "$@"
    ;;
  *)
    echo "usage: bash run.sh test|services|start|example [arguments]" >&2
    exit 2
    ;;
esac
