#!/usr/bin/env python3
"""Sets up the warehouse that the Telbebex stand-in (stubs/Telbebex) works on, as WarehousePro.Init finds it:
  - <folder>/Warehouse.db, a new SQLite database from schema.sql and sample-data.sql;
  - <folder>/App.config, the settings that Telbebex.Setup.Configuration reads;
  - the registry value HKLM\\Software\\Telbebex\\Warehouse Pro, "Install Path" = <folder>, in Mono's
    file-based registry (MONO_REGISTRY_PATH if set, else /etc/mono/registry; writing there needs root).
Usage: python3 stubs/warehouse-db/setup.py [folder]    (default: build/WarehousePro in the repository)
"""
import os
import sqlite3
import sys
from xml.sax.saxutils import escape, quoteattr

here = os.path.dirname(os.path.abspath(__file__))
folder = os.path.abspath(sys.argv[1] if len(sys.argv) > 1 else os.path.join(here, '..', '..', 'build', 'WarehousePro'))
os.makedirs(folder, exist_ok=True)

database = os.path.join(folder, 'Warehouse.db')
if os.path.exists(database):
    os.remove(database)
connection = sqlite3.connect(database)
for script in ('schema.sql', 'sample-data.sql'):
    with open(os.path.join(here, script), encoding='utf-8') as f:
        connection.executescript(f.read())
connection.commit()
connection.close()

# MSAccess is the configuration's one-file database kind, which the stand-in keeps in SQLite.
with open(os.path.join(folder, 'App.config'), 'w', encoding='utf-8') as f:
    f.write('<?xml version="1.0" encoding="utf-8"?>\n<configuration>\n  <appSettings>\n'
            '    <add key="DatabaseType" value="MSAccess" />\n'
            '    <add key="DatabasePath" value=%s />\n'
            '    <add key="UseTransactions" value="true" />\n'
            '    <add key="ObjectID" value="0" />\n'
            '  </appSettings>\n</configuration>\n' % quoteattr(database))

# Mono keeps a key as a folder (names in lower case) with its values in values.xml.
key = os.path.join(os.environ.get('MONO_REGISTRY_PATH', '/etc/mono/registry'),
                   'LocalMachine', 'software', 'telbebex', 'warehouse pro')
os.makedirs(key, exist_ok=True)
with open(os.path.join(key, 'values.xml'), 'w', encoding='utf-8') as f:
    f.write('<values>\n<value name="Install Path"\ntype="string">%s</value>\n</values>\n' % escape(folder))

print('warehouse database, App.config and registry value written for', folder)
