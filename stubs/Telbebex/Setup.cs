// Stand-in for the maker's Telbebex.Setup (the original can't be had): the configuration that
// WarehousePro reads from <Install Path>/App.config, an appSettings file that
// stubs/warehouse-db/setup.py writes.
using System;
using System.Collections.Generic;
using System.Xml;
using Telbebex.Common;
using Telbebex.Data;

namespace Telbebex.Setup
{
	public class Configuration
	{
		private readonly Dictionary<string, string> settings = new Dictionary<string, string>();

		public string ServerName, ReplicationServerName, DatabasePath, UserName, UserPassword, DatabaseName, OracleSID;
		public TDBAccessType DatabaseType;
		public bool UseThreading, UseTransactions;
		public int ActiveUserID;

		/// <summary>Reads the appSettings of the file; a missing file throws.</summary>
		public Configuration(string appConfigPath)
		{
			XmlDocument document = new XmlDocument();
			document.Load(appConfigPath);
			foreach (XmlElement add in document.SelectNodes("/configuration/appSettings/add"))
				settings[add.GetAttribute("key")] = add.GetAttribute("value");

			DatabaseType = (TDBAccessType)Enum.Parse(typeof(TDBAccessType), Get("DatabaseType", "MSAccess"));
			DatabasePath = Get("DatabasePath", "");
			ServerName = Get("ServerName", "");
			ReplicationServerName = Get("ReplicationServerName", "");
			DatabaseName = Get("DatabaseName", "");
			UserName = Get("UserName", "");
			UserPassword = Get("UserPassword", "");
			OracleSID = Get("OracleSID", "");
			UseThreading = bool.Parse(Get("UseThreading", "false"));
			UseTransactions = bool.Parse(Get("UseTransactions", "false"));
		}

		/// <summary>The real library reads further settings from the database here; no caller reads any of
		/// them, so the stand-in loads nothing.</summary>
		public void Load(Database database)
		{
		}

		/// <summary>The object (shop or store) this workplace works for; 0 when none is set.</summary>
		public int GetObjectID()
		{
			return int.Parse(Get("ObjectID", "0"));
		}

		private string Get(string key, string defaultValue)
		{
			string value;
			return settings.TryGetValue(key, out value) ? value : defaultValue;
		}
	}
}
