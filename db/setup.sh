#!/usr/bin/env bash
# Installs PostgreSQL when it is missing, starts it, and creates the therapydata database and role
# with the tables of db/schema.sql when they are not there yet. Safe to run again.
set -e
cd "$(dirname "$0")"
if ! ls /usr/lib/postgresql/*/bin/postgres >/dev/null 2>&1; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y postgresql
fi
if ! pg_isready -q -h localhost; then
    # A machine restored from a snapshot can keep a socket lock whose pid now names another process.
    pgrep -x postgres >/dev/null || rm -f /var/run/postgresql/.s.PGSQL.*.lock
    service postgresql start
fi
until pg_isready -q -h localhost; do sleep 1; done

admin() { runuser -u postgres -- psql -v ON_ERROR_STOP=1 -qtA "$@"; }
[ "$(admin -c "SELECT 1 FROM pg_roles WHERE rolname = 'therapydata'")" = 1 ] || admin -c "CREATE ROLE therapydata LOGIN PASSWORD 'therapydata'"
[ "$(admin -c "SELECT 1 FROM pg_database WHERE datname = 'therapydata'")" = 1 ] || admin -c "CREATE DATABASE therapydata OWNER therapydata"
[ "$(admin -d therapydata -c "SELECT to_regclass('therapy_session') IS NOT NULL")" = t ] \
    || PGPASSWORD=therapydata psql -h localhost -U therapydata -d therapydata -v ON_ERROR_STOP=1 -q -f schema.sql
