/*
 * Binds the five required attributes that configure the ObviZa side of one sync agent: endpoint
 * name, adapter type, sync mode, username and password. Each property reads and writes the base
 * element's value store under its attribute name. All values are cast to string except syncMode,
 * which the configuration system converts to ObviZaAdapterSyncMode before the getter unboxes it.
 */
using System;
using System.Configuration;
using ObviZa.SynchronizationService.Data;

namespace ObviZa.SynchronizationService.Configuration
{
    public class ObviZaAdapterConfigurationElement : ConfigurationElement
    {
        public ObviZaAdapterConfigurationElement()
        {
        }

        [ConfigurationProperty("endpointName", IsRequired = true)]
        public string EndpointName 
        {
            get { return (string)this["endpointName"]; }
            set { this["endpointName"] = value; }
        }
        
        [ConfigurationProperty("type", IsRequired = true)]
        public string Type 
        {
            get { return (string)this["type"]; }
            set { this["type"] = value; }
        }

        /// <summary>
        /// The attribute text is read by name into ObviZaAdapterSyncMode. A name that is not a
        /// member of that enum fails when the section loads.
        /// </summary>
        [ConfigurationProperty("syncMode", IsRequired = true, DefaultValue = ObviZaAdapterSyncMode.KeepNotSynced)]
        public ObviZaAdapterSyncMode SyncMode
        {
            // After load the stored value is already the enum, so the unboxing cast succeeds.
            // Values assigned through the setter keep that type.
            get { return (ObviZaAdapterSyncMode)this["syncMode"]; }
            set { this["syncMode"] = value; }
        }

        [ConfigurationProperty("username", IsRequired = true)]
        public string Username 
        {
            get { return (string)this["username"]; }
            set { this["username"] = value; }
        }
        
        [ConfigurationProperty("password", IsRequired = true)]
        public string Password 
        {
            get { return (string)this["password"]; }
            set { this["password"] = value; }
        }

        #region My

        /// <summary>
        /// Constant copies of the five attribute names. They must stay equal to the literals in the
        /// ConfigurationProperty attributes above.
        /// </summary>
        public static class My
        {
            public const string EndpointName = "endpointName";
            public const string Type = "type";
            public const string SyncMode = "syncMode";
            public const string Username = "username";
            public const string Password = "password";
        }

        #endregion
    }
}
