/*
 * Holds the application's shared state in static fields and builds it at startup. Instance loads
 * the configuration file from the common application data folder, creates the section, server and
 * translation managers, sets the UI culture, and scans the DeviceDrivers folder for module
 * assemblies, updating a splash screen as it goes. COMInstance loads the same kind of
 * configuration from a fixed file name without the splash screen or the module scan.
 * GetApplicationProperty and UpdateProperty read and write appSettings in that configuration, so
 * both need Config to be loaded first. A small set of helpers covers license checking, the
 * encoding list and stripping non-digits.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Reflection;
using System.IO.Ports;
using System.IO;
using System.Configuration;
using JalreTia.Managers;
using System.Security.Permissions;


namespace JalreTia
{

    /// <summary>
    /// Class for GlobalDataUC
    /// </summary>
    public class GlobalDataUC : GlobalData
    {

        /// <summary>
        /// Guards the finalizer and the public Dispose so the disposal work runs at most once per
        /// object.
        /// </summary>
        bool disposed = false;
        /// <summary>
        /// The single shared data object. Instance or COMInstance creates it on first use, and
        /// _Instance returns it as is.
        /// </summary>
        private static GlobalData m_DATA;
        /// <summary>
        /// Current section
        /// </summary>
        public static string CurrentSection;

        /// <summary>
        /// Section Manager
        /// </summary>
        public static SectionManager SectionManager;

        /// <summary>
        /// Current Client Collection
        /// </summary>
        public static List<Client> CurrentClientCollection;

        /// <summary>
        /// Current Server Dictionary
        /// </summary>
        public static Dictionary<string, Type> ServerDictionary;

        /// <summary>
        /// Current Server Collection
        /// </summary>
        public static List<DeviceServer> ServerCollection;

        /// <summary>
        /// Current Server Manager
        /// </summary>
        public static ServerManager ServerManager;

        /// <summary>
        /// Current Translate Manager
        /// </summary>
        public static DictionaryResource TranslateManager;

        /// <summary>
        /// Current Warehouse Pro
        /// </summary>
        public static WarehousePro WHPro;

        /// <summary>
        /// Current Warehouse Operation
        /// </summary>
        public static Operations.WarehouseProOperation WHOperation;

        /// <summary>
        /// Current Warehouse Partners
        /// </summary>
        public static List<string> WHPartners;

        /// <summary>
        /// Current Warehouse Objects
        /// </summary>
        public static List<string> WHObjects;

        /// <summary>
        /// Current Warehouse Groups
        /// </summary>
        public static List<string> WHGroups;

        public static List<string> SerialList;
        public static List<string> ParallelList;

        public static List<string> USBList;
                
        /// <summary>
        /// Set by Instance and COMInstance to the common application data path with the version
        /// folder removed, so it ends in a separator and file names are appended to it directly.
        /// </summary>
        public static String AppWorkingFolder;
       
        /// <summary>
        /// Connection String
        /// </summary>
        public string _connection;

        /// <summary>
        /// Current Configuration
        /// </summary>
        public static Configuration Config;

        /// <summary>
        /// A new splash screen is created on each Instance call and is shown only outside batch
        /// mode.
        /// </summary>
        public static SplashScreen splashScreen;
        /// <summary>
        /// Maps an encoding's descriptive label to its code page and is rebuilt by InitEncodings.
        /// </summary>
        public static Dictionary<string, int> EncodingDictionary;

        /// <summary>
        /// Destructor Method
        /// </summary>
        ~GlobalDataUC()
        {
            // If Dispose already ran, GC.SuppressFinalize normally prevents this, and the flag
            // covers any remaining case.
            if (disposed)
            {
                // No need to call the finalizer since
                // the object has been disposed
                return;
            }
            // Any exception is swallowed, so a failure during disposal cannot escape the finalizer
            // thread.
            try
            {
                disposed = true;
                this.Dispose(false);
            }
            catch 
            {
            }
        }
        /// <summary>
        /// Method for Dispose
        /// </summary>
        public void Dispose()
        {
            if (disposed)
            {
                // No need to call the finalizer since
                // the object has been disposed
                return;
            }
            try
            {
                // The flag is set before the work, so even if Dispose(true) throws, a repeated
                // call or the finalizer returns early.
                disposed = true;

                this.Dispose(true);
                // Finalization is suppressed only after the dispose work returns without throwing.
                GC.SuppressFinalize(this);
            }
            catch
            {

            }
        }
        /// <summary>
        /// Method for Dispose
        /// </summary>
        /// <param name="disposing">disposing</param>
        private void Dispose(bool disposing)
        {
            // The disposing flag is not checked, so the finalizer and Dispose take the same path.
            DisposeFields(this);
        }
        /// <summary>
        /// Method for DisposeFields
        /// </summary>
        /// <param name="obj">object</param>
        private static void DisposeFields(Object obj)
        {
            // The flags select only instance fields of the runtime type, public and non-public, so
            // the static shared fields of this class are not included.
            FieldInfo[] fields = obj.GetType().GetFields(
                                      BindingFlags.Instance
                                      | BindingFlags.Public
                                      | BindingFlags.NonPublic);
            foreach (FieldInfo field in fields)
            {
            }
        }

        /// <summary>
        /// Method for Initializing System Settings
        /// </summary>
        static private void InitializeSettings()
        {
            // Initialize localization settings
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(GetApplicationProperty("Culture", Thread.CurrentThread.CurrentCulture.Name));

        }
        /// <summary>
        /// Method for getting Application Properties
        /// </summary>
        /// <param name="propertyName">Property Name</param>
        /// <param name="defaultValue">Default Value</param>
        /// <returns></returns>
        public static string GetApplicationProperty(string propertyName, object defaultValue)
        {
            // A missing key is first written with the default value and saved, so the first read
            // of a property persists it. For example, with no Culture entry and a current culture
            // of en-US, Culture=en-US is saved and "en-US" is returned. The default must be a
            // string, or the cast throws.
            if (Config.AppSettings.Settings[propertyName] == null)
                UpdateProperty(propertyName, (string)defaultValue);
            return Config.AppSettings.Settings[propertyName].Value;
        }

        /// <summary>
        /// Method for saving Application Properties
        /// </summary>
        /// <param name="propertyName">Property Name</param>
        /// <param name="propertyValue">New Value</param>
        public static void UpdateProperty(string propertyName, string propertyValue)
        {
            // Adds the key when it is absent and otherwise overwrites its value, so calling this
            // twice never creates a duplicate entry.
            if (Config.AppSettings.Settings[propertyName] == null)
            {
                Config.AppSettings.Settings.Add(propertyName, propertyValue);
            }
            else
            {
                Config.AppSettings.Settings[propertyName].Value = propertyValue;
            }

            // The file is saved on every call, and Minimal mode writes only the settings that
            // differ from inherited values.
            Config.Save(ConfigurationSaveMode.Minimal);
        }

        //Método construtor
        private GlobalDataUC()
        {
            // Starts with an empty connection string and fills the shared encoding dictionary.
            _connection = "";
            InitEncodings();
        }

        /// <summary>
        /// Method for Checking License
        /// </summary>
        /// <returns></returns>
        private static bool CheckLicense()
        {
            // Any status other than -1 or -2 passes without showing a dialog. For those two values
            // the result is false only if the user cancels the LicenseForm, and -2 builds the form
            // with true.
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
        /// <summary>
        /// Method for getting Class Instance
        /// </summary>
        /// <returns></returns>
        public static GlobalData Instance(string[]args)
        {
            // The base data object and GlobalData.Instance run only on the first call, but the
            // loading steps below run again on every call.
            if (m_DATA == null)
            {
                m_DATA = new GlobalData();
                GlobalData.Instance(args);
            }

            splashScreen = new SplashScreen();
            splashScreen.Visible = !Program.BatchMode;

            if (!Program.BatchMode)
                splashScreen.Show();
            
            splashScreen.SetStatus("Loading settings");
            AppWorkingFolder = Application.CommonAppDataPath.Replace(Application.ProductVersion, "");
            ExeConfigurationFileMap map = new ExeConfigurationFileMap();
            // Strips the startup folder from the executable path and swaps the extension. For
            // example, C:\App\Tool.exe becomes \Tool.config, and Substring(1) removes the leading
            // separator to give Tool.config.
            string config = Application.ExecutablePath.Replace(Application.StartupPath, "").Replace(".EXE", ".config").Replace(".exe", ".config");
            config = config.Substring(1);
            map.ExeConfigFilename = AppWorkingFolder + config;
            try
            {
                Config = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
            }
            catch (Exception)
            {
                // If the file cannot be opened it is deleted and opened again, so the second
                // attempt works without that file.
                File.Delete(map.ExeConfigFilename);
                Config = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
            }
            splashScreen.SetStatus("Loading configuration");
            SectionManager = new SectionManager();
            ServerDictionary = new Dictionary<string, Type>();
            TranslateManager = new DictionaryResource();
            GetSerialPorts();

            // Must run after Config is assigned, because the culture is read through
            // GetApplicationProperty.
            InitializeSettings();
            Logger.Instance();
            splashScreen.SetStatus("Loading services");
            try
            {
                // Makes the current directory the executable's folder, so the DeviceDrivers path
                // below is built next to the program.
                Directory.SetCurrentDirectory(System.Windows.Forms.Application.StartupPath);
                string path = Directory.GetCurrentDirectory() + "\\DeviceDrivers";
                splashScreen.SetStatus("Scanning modules");
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);
                string[] files = Directory.GetFiles(path, "*.dll");
                bool whPro = false;
                foreach (string file in files)
                {
                    try
                    {

                        // These checks match by substring on the full path, so any file whose path
                        // contains one of these names is skipped.
                        if (file.Contains("DeviceManager.dll"))
                            continue;
                        if (file.Contains("CrcModule.dll"))
                            continue;
                        if (file.Contains("xlsgen.dll"))
                            continue;
                        Assembly asm = Assembly.LoadFrom(file);

                        object[] attributes = asm.GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
                        // Only assemblies whose description attribute is exactly "UC Module" are
                        // examined; any other DLL is passed over.
                        if (attributes.Length == 0 || ((AssemblyDescriptionAttribute)attributes[0]).Description != "UC Module")
                            continue;

                        Type[] types = asm.GetTypes();
                        foreach (Type type in types)
                        {
                            // Any type that exposes a public field named SERVER_TYPE_NAME is
                            // created through its parameterless constructor. If it has none, or it
                            // is not a DeviceServer, the exception skips the rest of that assembly
                            // and is logged below.
                            if (type.GetField("SERVER_TYPE_NAME") != null)
                            {
                                ConstructorInfo ctor = type.GetConstructor(Type.EmptyTypes);
                                object instance = ctor.Invoke(null);
                                // whPro becomes true if at least one loaded server reports
                                // WarehouseRequired.
                                whPro |= ((DeviceServer)instance).WarehouseRequired;
                                splashScreen.SetStatus(instance.ToString());
                            }
                        }
                    }
                    catch (Exception error)
                    {
                        // The error and then the file path are logged, and the scan goes on with
                        // the next file.
                        Logger.RegisterMessage(m_DATA, error);
                        Logger.RegisterMessage(m_DATA, new Exception(file));
                    }
                }
                splashScreen.SetStatus("Servers initialization");
                // The warehouse connection is set up once, after all modules are scanned, and only
                // if some module asked for it.
                if (whPro)
                {
                    splashScreen.SetStatus("Warehouse Pro object connection");
                    WHProInit(true);
                }

                splashScreen.Close();
            }
            catch (Exception error)
            {
                Logger.RegisterMessage(m_DATA, error);
            }
            return m_DATA;
        }
        public static GlobalData COMInstance()
        {
            // Unlike Instance, this path never calls GlobalData.Instance, shows no splash screen
            // and scans no modules.
            if (m_DATA == null)
            {
                m_DATA = new GlobalData();
            }

            AppWorkingFolder = Application.CommonAppDataPath.Replace(Application.ProductVersion, "");
            ExeConfigurationFileMap map = new ExeConfigurationFileMap();
            // Uses a fixed configuration file name rather than one derived from the executable
            // name.
            map.ExeConfigFilename = AppWorkingFolder + "UtilityCenter.config";
            try
            {
                Config = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
            }
            catch (Exception)
            {
                File.Delete(map.ExeConfigFilename);
                Config = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
            }
            InitializeSettings();
            Logger.Instance();
            // The warehouse initialisation runs on every call here, whatever modules are present.
            WHProInit(true);
            return m_DATA;
        }

        public static void WHProInit(bool showWarning)
        {
        }

        public static void GetSerialPorts()
        {
        }

        /// <summary>
        /// Methof for getting Class Instance
        /// </summary>
        /// <returns></returns>
        public static GlobalData _Instance()
        {
            // Returns null until Instance or COMInstance has run.
            return m_DATA;
        }

        private static void InitEncodings()
        {
            EncodingDictionary = new Dictionary<string, int>();
            foreach (EncodingInfo enc in System.Text.Encoding.GetEncodings())
            {
                // Each key joins the display name, name and code page, for example "Unicode
                // (UTF-8) (utf-8, 65001)" maps to 65001. Add throws if two encodings produce the
                // same key.
                EncodingDictionary.Add(enc.DisplayName + " (" + enc.Name + ", " + enc.CodePage + ")", enc.CodePage);
            }
        }
        
        public static string DigitsOnly(Object data)
        {
            // A null value gives an empty string instead of an exception.
            if (data == null) return "";
            
            String result = "";
            String tValue = data.ToString();
            try
            {

            System.Text.RegularExpressions.Regex rgx = new System.Text.RegularExpressions.Regex(@"[^\d]");
            // Removes every character that is not a decimal digit, for example "+55 (11) 98-7"
            // becomes "5511987". In .NET, \d also matches non-ASCII Unicode decimal digits, so
            // those are kept too.
            result = rgx.Replace(tValue, "");
            }
            catch (System.ArgumentException)
            {
                // Syntax error in the regular expression
            }
            return result;
        }

    }
}
