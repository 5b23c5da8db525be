#!/usr/bin/env bash
# Makes the app's MySQL databases on this machine's MariaDB (run as root): CsAdmin and ObdaRoSin
# from their schemas here, and the user telrero/telrero that the connection strings name.
set -euo pipefail
cd "$(dirname "$0")"
mysql <<'SQL'
CREATE DATABASE IF NOT EXISTS CsAdmin;
CREATE DATABASE IF NOT EXISTS ObdaRoSin;
CREATE USER IF NOT EXISTS 'telrero'@'localhost' IDENTIFIED BY 'telrero';
CREATE USER IF NOT EXISTS 'telrero'@'127.0.0.1' IDENTIFIED BY 'telrero';
GRANT ALL ON CsAdmin.* TO 'telrero'@'localhost', 'telrero'@'127.0.0.1';
GRANT ALL ON ObdaRoSin.* TO 'telrero'@'localhost', 'telrero'@'127.0.0.1';
SQL
mysql CsAdmin < CsAdmin.sql
mysql ObdaRoSin < ObdaRoSin.sql
