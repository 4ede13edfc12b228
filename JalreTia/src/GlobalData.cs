/*
 * Holds the application's shared state in static fields and fills it at startup. Instance creates
 * the single object once, which shows a splash screen and builds the encoding list. On every call
 * it then opens the mapped config file, applies the UI culture, probes serial ports, scans the
 * DeviceDrivers folder for module assemblies and registers their server types. It then creates the
 * ServerManager and, when any loaded server asks for it, connects to Warehouse Pro through
 * WHProInit. Config must be open before GetApplicationProperty or UpdateProperty is called, since
 * both read it directly.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using System.Configuration;
using System.Data;

using System.IO;
using System.IO.Ports;

using Telbebex.Common.CommonModule;
using Telbebex.Setup;
using Telbebex.Nomenclatures;
using Telbebex.CommonGUI;

using JalreTia.Managers;
using JalreTia.Operations;
using Warehouse.ObviZaSynchronization;

namespace JalreTia
{
	public class GlobalData : IDisposable
	{
		#region DataFields
		private bool disposed = false;
		/// <summary>
		/// The single instance, created on the first Instance call and returned by both Instance
		/// and _Instance.
		/// </summary>
		private static GlobalData m_DATA;

		public static string CurrentSection = "";
		public static SectionManager SectionManager;

		public static System.Configuration.Configuration Config;
		public static List<Client> CurrentClientCollection;
		/// <summary>
		/// Maps each loaded server's ToString text to its type; filled by the module scan in
		/// Instance.
		/// </summary>
		public static Dictionary<string, Type> ServerDictionary;
		public static List<DeviceServer> ServerCollection;
		public static ServerManager ServerManager;
		public static DictionaryResource TranslateManager;
		public static WarehousePro WHPro;
		public static WarehouseProOperation WHOperation;
		/// <summary>
		/// The three Warehouse Pro lists are rebuilt only when WHProInit succeeds. After a failure
		/// they keep whatever an earlier call left, or null.
		/// </summary>
		public static List<string> WHPartners;
		public static List<string> WHObjects;
		public static List<string> WHGroups;

		/// <summary>
		/// Holds bare port numbers, such as "3" for COM3, as found by GetSerialPorts.
		/// </summary>
		public static List<string> SerialList;
		public static List<string> ParallelList;
		public static List<string> USBList;
		public static string AppWorkingFolder;
		/// <summary>
		/// Maps a readable label for each system encoding to its code page; built once in the
		/// constructor.
		/// </summary>
		public static Dictionary<string, int> EncodingDictionary;
		#endregion

		public string _connection = "";

		#region Initialization
		public static SplashScreen splashScreen;

		~GlobalData()
		{
			// disposed is set before Dispose(bool) runs, so a later Dispose or the finalizer
			// returns early; any exception is swallowed.
			if (this.disposed)
				return;

			try
			{
				this.disposed = true;
				this.Dispose(false);
			}
			catch
			{
			}
		}

		public void Dispose()
		{
			if (this.disposed)
				return;

			try
			{
				this.disposed = true;
				this.Dispose(true);
				GC.SuppressFinalize(this);
			}
			catch
			{
			}
		}

		private void Dispose(bool disposing)
		{
			if (disposing)
			{
			}
			DisposeFields(this);
		}

		private static void DisposeFields(object obj)
		{
			foreach (FieldInfo info in obj.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public))
			{
			}
		}

		private static void InitializeSettings()
		{
			// Reads the Culture setting, seeding it with the current thread's culture name on
			// first run, so Config must already be open.
			Thread.CurrentThread.CurrentUICulture = new CultureInfo(GetApplicationProperty("Culture", Thread.CurrentThread.CurrentCulture.Name));
		}

		/// <summary>
		/// defaultValue is cast to string when the setting is missing, so a value of another type
		/// throws there.
		/// </summary>
		public static string GetApplicationProperty(string propertyName, object defaultValue)
		{
			if (Config.AppSettings.Settings[propertyName] == null) //Create the setting if it doesnt exist
				UpdateProperty(propertyName, (string)defaultValue);

			return Config.AppSettings.Settings[propertyName].Value;
		}
		public static void UpdateProperty(string propertyName, string propertyValue)
		{
			if (Config.AppSettings.Settings[propertyName] == null)
			{
				Config.AppSettings.Settings.Add(propertyName, propertyValue);
			}
			else
			{
				Config.AppSettings.Settings[propertyName].Value = propertyValue;
			}

			// Every change is written to the file at once.
			Config.Save(ConfigurationSaveMode.Minimal);
		}

		private GlobalData()
		{
			//Инициализация данных
			splashScreen = new SplashScreen();
			// The splash screen is shown before any loading so Instance can report progress on it.
			splashScreen.Show();
			splashScreen.SetStatus("Loading settings");
			InitEncodings();
		}

		public static GlobalData Instance()
		{
			if (m_DATA == null)
			{
				m_DATA = new GlobalData();
			}
			// Unlike the construction above, everything from here runs on each call to Instance,
			// reloading config, ports, modules and servers.
			try
			{
				// Strips the version segment from the common application data path, so all
				// versions share one folder. The trailing separator left behind lets the file name
				// be appended directly.
				AppWorkingFolder = Application.CommonAppDataPath.Replace(Application.ProductVersion, "");

				Config = ConfigurationManager.OpenMappedExeConfiguration(
					new ExeConfigurationFileMap() { ExeConfigFilename = AppWorkingFolder + @"JalreTia.config" }, ConfigurationUserLevel.None);

				splashScreen.SetStatus("Loading configuration");
				SectionManager = new SectionManager();
				ServerDictionary = new Dictionary<string, Type>();
				TranslateManager = new DictionaryResource(); //Инициализация менеджера локализации

				GetSerialPorts();

				// Needs Config, opened above.
				InitializeSettings();
				JalreTia.Managers.Logger.Instance(); //Ведение системного журнала
				splashScreen.SetStatus("Loading services");
				// Makes relative paths, such as the DeviceDrivers folder, resolve next to the
				// executable.
				Directory.SetCurrentDirectory(Application.StartupPath);
				string path = Directory.GetCurrentDirectory() + "\\DeviceDrivers"; //Установка рабочего каталога

				splashScreen.SetStatus("Scanning modules");
				if (!Directory.Exists(path))
					Directory.CreateDirectory(path);

				string[] files = Directory.GetFiles(path, "*.dll"); //Cканирование рабочего каталога на наличие библиотек
				bool warehouseProRequired = false;

				foreach (string file in files)
				{
					try
					{
						//загружаем сборку
						Assembly assembly = Assembly.LoadFrom(file);
						Type[] types = assembly.GetTypes();
						object[] tags = assembly.GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
						// Only assemblies whose description attribute is exactly "UC Module" are
						// searched; other DLLs in the folder are loaded but ignored.
						if (tags.Length != 0 && ((AssemblyDescriptionAttribute)tags[0]).Description == "UC Module")
						{
							foreach (Type type in types)
							{
								// создаем объект
								if (type.GetField("SERVER_TYPE_NAME") != null)
								{
									// A type qualifies when it has a public field named
									// SERVER_TYPE_NAME. Its parameterless constructor is run and
									// the result must be a DeviceServer, otherwise the cast throws
									// and the catch below skips the rest of that module.
									object activeInstance = Activator.CreateInstance(type);
									ConstructorInfo emptyConstructor = type.GetConstructor(Type.EmptyTypes);
									object controlObject = emptyConstructor.Invoke(null);

									// One module needing Warehouse Pro is enough to connect to it
									// after the scan.
									warehouseProRequired |= ((DeviceServer)controlObject).WarehouseRequired;

									splashScreen.SetStatus(controlObject.ToString());
									// The server's ToString text is the dictionary key. If two modules
									// return the same text, Add throws, and the rest of the later module is skipped.
									ServerDictionary.Add(controlObject.ToString(), type);
								}
							}
						}
					}
					catch (Exception ex)
					{
						// A module that fails to load, or repeats a server type of another, is skipped.
						JalreTia.Managers.Logger.RegisterMessage(m_DATA, ex);
					}
				}

				splashScreen.SetStatus("Servers initialization");
				ServerManager = new ServerManager();

				if (warehouseProRequired)
				{
					splashScreen.SetStatus("Warehouse Pro object connection");
					WHProInit(true);
				}

				splashScreen.Close();
			}
			catch (Exception ex)
			{
				// A failure outside a single module ends the loading, is logged and still closes
				// the splash screen; the instance is returned with whatever was set so far.
				JalreTia.Managers.Logger.RegisterMessage(m_DATA, ex);
				splashScreen.Close();
			}
			return m_DATA;
		}

		public static void WHProInit(bool showWarning)
		{
			// Replaces any earlier connection. WHPro is left null on failure, so callers can test
			// it for null.
			WHPro = null;
			WHPro = new WarehousePro();

			WhProInitResult initResult = WHPro.Init();

			// Failure covers both a non-Normal init result and a failed nomenclature load; in the
			// latter case the warning text ends with Normal.
			if (initResult != WhProInitResult.Normal || !WHPro.LoadNomenclatures(true))
			{
				// A failed login is always reported with the raw result, even when showWarning is
				// false; other failures are shown only when it is true.
				if (initResult != WhProInitResult.LoginFailed)
				{
					if (showWarning)
						MessageBox.Show(TranslateManager.Localize("WHProNotInstalled") + "\r\n" + initResult.ToString(), TranslateManager.Localize("Error"), MessageBoxButtons.OK,
														MessageBoxIcon.Error);
				}
				else { MessageBox.Show(initResult.ToString()); }

				WHPro = null;
			}
			else
			{
				WHPartners = new List<string>();
				foreach (System.Data.DataRow row in WHPro.partners.NomenclatureDataSet.Tables["partners"].Rows)
				{
					WHPartners.Add((string)row["Company"]);
				}

				WHObjects = new List<string>();
				foreach (System.Data.DataRow row in WHPro.objects.NomenclatureDataSet.Tables["objects"].Rows)
				{
					WHObjects.Add((string)row["Name"]);
				}

				WHGroups = new List<string>();
				// Group names come from a direct query rather than from a loaded nomenclature.
				System.Data.DataSet ds = WHPro.dbApp.ExecuteDataset("SELECT goodsgroups.Name FROM goodsgroups", "goodsgroups");
				if (ds.Tables[0].Rows.Count > 0)
				{
					foreach (System.Data.DataRow row in ds.Tables[0].Rows)
					{
						WHGroups.Add(row["Name"].ToString());
					}
				}
				// When the config holds an object ID above zero, it is shown in a message box
				// before the user logs in.
				if (WHPro.config.GetObjectID() > 0) MessageBox.Show(WHPro.config.GetObjectID().ToString());
				WHPro.UserLogin();
			}
		}

		/// <summary>
		/// Method for Checking License
		/// </summary>
		/// <returns></returns>
		public static bool CheckLicense()
		{
			// Any status other than -1 or -2 passes without a dialog. The result turns false only
			// when the shown license form is cancelled; the two statuses open the form through
			// different constructors.
			bool result = true;
			int status = LicenseForm.GetLicenseStatus();
			if (status == -1)
			{
				LicenseForm lf = new LicenseForm();
				if (lf.ShowDialog() == DialogResult.Cancel)
					result = false;
			}
			else
				if (status == -2)
				{
					LicenseForm lf = new LicenseForm(true);
					if (lf.ShowDialog() == DialogResult.Cancel)
						result = false;
				}
			return result;
		}

		private static void InitEncodings()
		{
			EncodingDictionary = new Dictionary<string, int>();
			foreach (System.Text.EncodingInfo enc in System.Text.Encoding.GetEncodings())
			{
				// Keys join display name, name and code page, for example "Unicode (UTF-8) (utf-8,
				// 65001)" mapping to 65001.
				EncodingDictionary.Add(enc.DisplayName + " (" + enc.Name + ", " + enc.CodePage + ")", enc.CodePage);
			}
		}

		public static void GetSerialPorts()
		{
			SerialPort sp = null;
			SerialList = new List<string>();
			// Probes COM1 through COM16 by opening each at 9600 baud, 8 data bits, no parity and
			// one stop bit. A port that fails to open, including one held by another program, is
			// left out.
			for (int i = 1; i < 17; i++)
			{
				string comName = "COM" + i;
				try
				{
					sp = new SerialPort(comName, 9600, Parity.None, 8, StopBits.One);
					sp.Open();
				}
				catch { }
				// If the constructor or Open threw, sp is either an unopened port or the previous
				// one already closed, so IsOpen is false and nothing is added.
				if (sp != null)
					if (sp.IsOpen)
					{
						sp.Close();
						SerialList.Add(i.ToString());
					}
			}
		}

		/// <summary>
		/// Returns the instance without running any loading; null until Instance has been called.
		/// </summary>
		public static GlobalData _Instance()
		{
			return m_DATA;
		}
		#endregion Initialization
	}
}
