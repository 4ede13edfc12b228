/*
 * Strongly typed access to this program's application settings, holding one connection string. The
 * single shared instance is wrapped by ApplicationSettingsBase.Synchronized, so reads through
 * Default are thread-safe.
 */
namespace Warehouse.ObviZaSynchronization.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {

        /// <summary>
        /// Created once per process and returned by Default; the constructor below stays public,
        /// but code that goes through Default always sees this one instance.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default {
            get {
                return defaultInstance;
            }
        }

        public Settings() {
        }

        /// <summary>
        /// Application-scoped, so there is no setter and the value is read-only at run time. The
        /// default attaches a local SQL Express user-instance database file from the data
        /// directory, using Windows authentication.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.ConnectionString)]
        [global::System.Configuration.DefaultSettingValueAttribute("Data Source=.\\SQLEXPRESS;AttachDbFilename=|DataDirectory|\\Data\\Warehouse.mdf" +
            ";Integrated Security=True;User Instance=True")]
        public string WarehouseConnectionString {
            get {
                return ((string)(this["WarehouseConnectionString"]));
            }
        }
    }
}
