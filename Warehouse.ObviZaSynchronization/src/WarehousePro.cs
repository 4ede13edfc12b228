/*
 * Starts and holds a session with the stock system and its nomenclature caches. Init finds the
 * install folder in the registry and loads its App.config. It then fixes the thread's number and
 * date formats, opens the database connections through LoadBase, loads the configuration and users
 * from the database, and logs in. Init must succeed before any other method runs, because they all
 * use config and dbApp. LoadNomenclatures fills the goods, partners, objects, groups and VAT
 * groups, and can build the code-to-good lookup. LoadGoods, ChangeUser and the price methods then
 * depend on goods already being loaded.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Telbebex.Common;
using Telbebex.Common.CommonModule;
using Telbebex.Data;
using Telbebex.Nomenclatures;
using Telbebex.Operations;
using Telbebex.Setup;

namespace Warehouse.ObviZaSynchronization
{
	public class WarehousePro
	{
        private string productVersion = "3.05";
        private string currentProductVersion = "";
		/// <summary>
		/// Used as the object ID whenever the configuration returns 0.
		/// </summary>
		private const short productID = 1;

		/// <summary>
		/// Passed by ref to every nomenclature and user list, so they all share this one
		/// configuration.
		/// </summary>
		public Configuration config;
		/// <summary>
		/// The main connection. Every nomenclature is built with it as both of its database
		/// arguments.
		/// </summary>
		public Database dbApp;
		/// <summary>
		/// Either a separate replication connection or the same object as dbApp.
		/// </summary>
		public Database dbRepl;
		public TUser activeUser;
        /// <summary>
        /// Stays null until CreateBarcodeDictionary runs.
        /// </summary>
        public Dictionary<string, int> barcodesDictionary;

		public Goods goods;
		public Partners partners;
		public Objects objects;
		public Users users;
		public Groups groups;
        public VATGroups vatgroups;
        
        public Order order;
		public Sale sale;
		public Refund refund;
		public Delivery delivery;
		public Transfer transfer;
		public WriteOff writeoff;
		public Waste waste;
        public Revision revision;

		/// <summary>
		/// Any exception from these steps, including a failed login, is turned into Error. A
		/// missing registry key or a failed LoadBase also returns Error, before the users are
		/// loaded.
		/// </summary>
		public WhProInitResult Init()
		{
            try
            {
                Microsoft.Win32.RegistryKey firmKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Telbebex\Warehouse Pro");
                if (firmKey == null)
                    return WhProInitResult.Error;

                // Falls back to the root of drive C when the install path value is missing.
                String progPath = firmKey.GetValue("Install Path", "C:\\").ToString();
                firmKey.Close();

                config = new Configuration(Path.Combine(progPath, "App.config"));

                // Forces a dot for decimals and for date parts (day.month.year) and 24-hour times.
                // For example, 1234.5 is formatted as "1234.5" whatever the machine's regional
                // settings are.
                CultureInfo hppRegionalSettings = new CultureInfo("en-US");
                hppRegionalSettings.NumberFormat.NumberDecimalSeparator = ".";
                hppRegionalSettings.NumberFormat.CurrencyDecimalSeparator = ".";
                hppRegionalSettings.NumberFormat.NegativeSign = "-";
                hppRegionalSettings.DateTimeFormat.DateSeparator = ".";
                hppRegionalSettings.DateTimeFormat.ShortDatePattern = "dd.MM.yyyy";
                hppRegionalSettings.DateTimeFormat.LongDatePattern = "dd.MM.yyyy";
                hppRegionalSettings.DateTimeFormat.TimeSeparator = ":";
                hppRegionalSettings.DateTimeFormat.ShortTimePattern = "HH:mm:ss";
                hppRegionalSettings.DateTimeFormat.LongTimePattern = "HH:mm:ss";

                // Only the thread that calls Init gets these formats; other threads keep their
                // own.
                Thread.CurrentThread.CurrentCulture = hppRegionalSettings;

                // Must come before config.Load, which reads from dbApp.
                if (!LoadBase())
                    return WhProInitResult.Error;

                config.Load(dbApp);

                users = new Users(dbApp, dbApp, ref config);
                users.Load(false, false);

                if (!UserLogin())
                    return WhProInitResult.LoginFailed;

                return WhProInitResult.Normal;
            }
            catch (Exception)
            {
                return WhProInitResult.Error;
            }
		}

		/// <summary>
		/// Returns false if any load throws. Lists that were already created before the failure
		/// stay assigned.
		/// </summary>
		public bool LoadNomenclatures(bool createDictionary)
		{
            try
            {
                int objID = config.GetObjectID();
                if (objID == 0)
                    objID = productID;

                goods = new Goods(dbApp, dbApp, ref config);
                goods.Load(objID);
                partners = new Partners(dbApp, dbApp, ref config);
                partners.Load();
                objects = new Objects(dbApp, dbApp, ref config);
                objects.Load();
                groups = new Groups(dbApp, dbApp, ref config);
                groups.Load();
                vatgroups = new VATGroups(dbApp, dbApp, ref config);
                vatgroups.Load();

                // Has to come after goods.Load, because the lookup is read from the goods dataset.
                if (createDictionary)
                    CreateBarcodeDictionary();

                return true;
            }
            catch
            {
                return false;
            }
		}

		/// <summary>
		/// Walks every goods row and adds Barcode1, Barcode2, Barcode3, Catalog1, Catalog2 and
		/// Catalog3 in that order. Values that are blank after trimming are skipped, and the first
		/// good to claim a code keeps it. For example, if good 5 has Barcode1 "123" and a later
		/// good 7 has Catalog2 "123", then "123" maps to 5. Keys are stored untrimmed, so " 123"
		/// and "123" are separate keys. A DBNull in any of these columns makes the string cast
		/// throw.
		/// </summary>
		public void CreateBarcodeDictionary()
		{
			// The 1000 is only an initial capacity, not a limit.
			barcodesDictionary = new Dictionary<string, int>(1000);

			int goodID;
			string barcode;

			foreach (DataRow tmpRow in goods.NomenclatureDataSet.Tables["goods"].Rows)
			{
				goodID = (int)tmpRow["ID"];

				barcode = (string)tmpRow["Barcode1"];
				if (barcode.Trim() != "" && !barcodesDictionary.ContainsKey(barcode))
					barcodesDictionary.Add(barcode, goodID);

				barcode = (string)tmpRow["Barcode2"];
				if (barcode.Trim() != "" && !barcodesDictionary.ContainsKey(barcode))
					barcodesDictionary.Add(barcode, goodID);

				barcode = (string)tmpRow["Barcode3"];
				if (barcode.Trim() != "" && !barcodesDictionary.ContainsKey(barcode))
					barcodesDictionary.Add(barcode, goodID);

				barcode = (string)tmpRow["Catalog1"];
				if (barcode.Trim() != "" && !barcodesDictionary.ContainsKey(barcode))
					barcodesDictionary.Add(barcode, goodID);

				barcode = (string)tmpRow["Catalog2"];
				if (barcode.Trim() != "" && !barcodesDictionary.ContainsKey(barcode))
					barcodesDictionary.Add(barcode, goodID);

				barcode = (string)tmpRow["Catalog3"];
				if (barcode.Trim() != "" && !barcodesDictionary.ContainsKey(barcode))
					barcodesDictionary.Add(barcode, goodID);
			}
		}

		/// <summary>
		/// Reloads the existing goods list, so LoadNomenclatures must have created it first.
		/// Returns false on any exception.
		/// </summary>
		public bool LoadGoods()
		{
            try
            {
                int objID = config.GetObjectID();
                if (objID == 0)
                    objID = productID;

                goods.Load(objID);

                return true;
            }
            catch
            {
                return false;
            }
		}

		/// <summary>
		/// Always logs in as user 1 and copies that ID into the configuration.
		/// </summary>
		public bool UserLogin()
		{
			activeUser.ID = 1;
			config.ActiveUserID = activeUser.ID;
			return true;
		}
		
		/// <summary>
		/// Reloads the goods. If that fails, it puts back the user that was active before and
		/// restores config.ActiveUserID to match.
		/// </summary>
		public bool ChangeUser()
		{
			TUser tmpUser = activeUser;

			if (LoadGoods())
			{
				return true;
			}
			else
			{
				activeUser = tmpUser;
				config.ActiveUserID = activeUser.ID;
				return false;
			}
		}

		/// <summary>
		/// Builds dbApp for the configured database type, and dbRepl for its replication server (dbApp
		/// itself when none is set), and tests the connections. It returns false when a test fails or
		/// anything throws. The threading and transaction flags are copied only after a successful
		/// test.
		/// </summary>
		private bool LoadBase()
		{
			try
			{
				// Matching names clear the replication server. As a result dbRepl becomes dbApp,
				// and the second connection test is skipped.
				if (config.ServerName == config.ReplicationServerName)
				{
					config.ReplicationServerName = string.Empty;
				}

				switch (config.DatabaseType)
				{
					// An Access file has no replication server, so both fields point to the same
					// connection.
					case TDBAccessType.MSAccess:
						dbApp = new Database(config.DatabasePath);
						dbRepl = dbApp;
						break;
					case TDBAccessType.MSSQLServer:
					case TDBAccessType.MSAzure:
						dbApp = new Database(config.ServerName, config.UserName, config.UserPassword, config.DatabaseName, Database.DatabaseTypes.MS_SQL);
						if (config.ReplicationServerName.Trim() == string.Empty)
							dbRepl = dbApp;
						else 
							dbRepl = new Database(config.ReplicationServerName, config.UserName, config.UserPassword, config.DatabaseName, Database.DatabaseTypes.MS_SQL);
						break;
					case TDBAccessType.MySQLServer:
						dbApp = new Database(config.ServerName, config.UserName, config.UserPassword, config.DatabaseName, Database.DatabaseTypes.MySQL);
						if (config.ReplicationServerName.Trim() == string.Empty)
							dbRepl = dbApp;
						else 
							dbRepl = new Database(config.ReplicationServerName, config.UserName, config.UserPassword, config.DatabaseName, Database.DatabaseTypes.MySQL);
						break;
					case TDBAccessType.OracleServer:
						// A non-empty database name that differs from the user name overwrites
						// UserName in the shared configuration.
						if (config.UserName != config.DatabaseName && config.DatabaseName != string.Empty)
							config.UserName = config.DatabaseName;
						
						dbApp = new Database(config.ServerName, config.UserName, config.UserPassword, config.DatabaseName, Database.DatabaseTypes.Oracle, config.OracleSID);
						if (config.ReplicationServerName.Trim() == string.Empty)
							dbRepl = dbApp;
						else 
							dbRepl = new Database(config.ReplicationServerName, config.UserName, config.UserPassword, config.DatabaseName, Database.DatabaseTypes.Oracle, config.OracleSID);
						break;
				}

				// Database types not handled by the switch leave dbApp unassigned by it. On a
				// first call the test then throws and the method returns false.
				bool isConnected = dbApp.TestConnection();
				
				if (isConnected)
				{
					// The replication connection is tested only when it is a separate server.
					if (config.DatabaseType != TDBAccessType.MSAccess && config.ReplicationServerName.Trim() != string.Empty)
					{
						isConnected = dbRepl.TestConnection();
					}
				}

				if (!isConnected)
					return false;

				dbApp.UseThreading = config.UseThreading;
				dbApp.UseTransactions = config.UseTransactions;

				string dbPath;
				switch (config.DatabaseType)
				{
					case TDBAccessType.MSAccess:
						dbPath = config.DatabasePath;
						break;
					default:
						dbPath = config.DatabaseName;
						break;
				}
				
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Makes the goods show prices from the object's price group.
		/// </summary>
		internal void SetDisplayPriceOut(ref TObject obj)
		{
			goods.DisplayPriceOut = obj.PriceGroup;
		}

		/// <summary>
		/// Uses the partner's price group unless the partner has group 2 and the object has a
		/// different group, in which case the object's group wins. For example, a partner in group
		/// 2 with an object in group 5 gives group 5, while a partner in group 3 with an object in
		/// group 5 gives group 3.
		/// </summary>
		internal void SetDisplayPriceOut(ref TPartner partner, ref TObject obj)
		{
			GoodPriceGroup group = partner.PriceGroup;

            if (partner.PriceGroup == GoodPriceGroup.gpgPriceGroup2 && obj.PriceGroup != GoodPriceGroup.gpgPriceGroup2)
				group = obj.PriceGroup;

			goods.DisplayPriceOut = group;
		}

		/// <summary>
		/// Picks the PriceOutN field that matches goods.DisplayPriceOut, so goods must be loaded
		/// first. Any group not listed falls back to PriceOut2.
		/// </summary>
		public double GetPriceOut(TGood currentItem)
		{
			switch (goods.DisplayPriceOut)
			{
				case Telbebex.Common.CommonModule.GoodPriceGroup.gpgPriceGroup2:
					return currentItem.PriceOut2;
				case Telbebex.Common.CommonModule.GoodPriceGroup.gpgPriceGroup1:
					return currentItem.PriceOut1;
				case Telbebex.Common.CommonModule.GoodPriceGroup.gpgPriceGroup3:
					return currentItem.PriceOut3;
				case Telbebex.Common.CommonModule.GoodPriceGroup.gpgPriceGroup4:
					return currentItem.PriceOut4;
				case Telbebex.Common.CommonModule.GoodPriceGroup.gpgPriceGroup5:
					return currentItem.PriceOut5;
				case Telbebex.Common.CommonModule.GoodPriceGroup.gpgPriceGroup6:
					return currentItem.PriceOut6;
				case Telbebex.Common.CommonModule.GoodPriceGroup.gpgPriceGroup7:
					return currentItem.PriceOut7;
				case Telbebex.Common.CommonModule.GoodPriceGroup.gpgPriceGroup8:
					return currentItem.PriceOut8;
				case Telbebex.Common.CommonModule.GoodPriceGroup.gpgPriceGroup9:
					return currentItem.PriceOut9;
				case Telbebex.Common.CommonModule.GoodPriceGroup.gpgPriceGroup10:
					return currentItem.PriceOut10;
			}
			return currentItem.PriceOut2;
		}
	}
}
