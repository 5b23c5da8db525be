#!/usr/bin/env bash
# Fills example data for trying the app by hand, in the default data folders (run from the
# repository's folder, with MariaDB ready as db/mariadb.sh leaves it, and Debian's sqlite3).
# The app makes its own databases: a first start makes the phone's and the office's ObdaRo, a
# second one, with the office server set, makes UsuariosObdaRo; each is then filled.
set -euo pipefail
cd "$(dirname "$0")/.."
mysql CsAdmin < ejemplo/servicio.sql
printf 'wait 1500\nquit\n' | dotnet run --project ejemplo >/dev/null
sqlite3 datos/telefono/ObdaRoMovilPedidosInternos.db3 < ejemplo/telefono.sql
sqlite3 datos/sqlserver/ObdaRo.db < ejemplo/oficina.sql
printf 'start telrero.subLocalRemoto.lrCaja\nquit\n' | dotnet run --project ejemplo >/dev/null
sqlite3 datos/sqlserver/UsuariosObdaRo.db < ejemplo/usuarios.sql
