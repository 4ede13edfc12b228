/*
 * Binds the required type and connectionString attributes that configure the data adapter of one
 * sync agent. Both are read and written as strings through the base element's value store.
 */
using System;
using System.Configuration;

namespace ObviZa.SynchronizationService.Configuration
{
    public class DataAdapterConfigurationElement : ConfigurationElement
    {
        public DataAdapterConfigurationElement()
        {
        }

        [ConfigurationProperty("type", IsRequired = true)]
        public string Type
        {
            get { return (string)this["type"]; }
            set { this["type"] = value; }
        }

        [ConfigurationProperty("connectionString", IsRequired = true)]
        public string ConnectionString
        {
            get { return (string)this["connectionString"]; }
            set { this["connectionString"] = value; }
        }

        #region My

        /// <summary>
        /// Holds the attribute names as constants. They repeat the literals in the
        /// ConfigurationProperty attributes, so a rename must change both places.
        /// </summary>
        public static class My
        {
            public const string Type = "type";
            public const string ConnectionString = "connectionString";
        }

        #endregion
    }
}
