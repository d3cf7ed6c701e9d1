#!/usr/bin/env bash
# Stand-in for the restaurant's server: installs MariaDB when missing, starts it, creates janusdb and its user,
# loads src/janusdb.sql, then builds and starts the API stand-in (stubs/ApiJanus) and waits until it answers.
set -e
cd "$(dirname "$0")/.."
if ! command -v mariadbd >/dev/null; then
	apt-get update -qq
	DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mariadb-server >/dev/null
fi
if ! mariadb-admin ping >/dev/null 2>&1; then
	mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld
	(mariadbd-safe --user=mysql >/dev/null 2>&1 &)
	for i in $(seq 60); do mariadb-admin ping >/dev/null 2>&1 && break; sleep 1; done
fi
mariadb -e "CREATE DATABASE IF NOT EXISTS janusdb; CREATE USER IF NOT EXISTS 'janus'@'localhost' IDENTIFIED BY 'janus';
	GRANT ALL ON janusdb.* TO 'janus'@'localhost';"
mariadb janusdb < src/janusdb.sql
if ! curl -s -o /dev/null -X POST http://127.0.0.1:5080/api/login; then
	dotnet build stubs/ApiJanus -v q -nologo -o stubs/ApiJanus/bin/saida >/tmp/apijanus-build.log || { cat /tmp/apijanus-build.log; exit 1; }
	(cd stubs/ApiJanus && exec dotnet bin/saida/ApiJanus.dll >/tmp/apijanus.log 2>&1 </dev/null) &
	for i in $(seq 60); do curl -s -o /dev/null -X POST http://127.0.0.1:5080/api/login && exit 0; sleep 1; done
	echo "A API não respondeu: veja /tmp/apijanus.log" >&2; exit 1
fi
