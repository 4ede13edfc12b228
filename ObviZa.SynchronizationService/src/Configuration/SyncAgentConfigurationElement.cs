/*
 * Describes one sync agent: a required name that keys it in the collection, plus nested
 * obviZaAdapter and dataAdapter elements, each configuring one side of the synchronization. The
 * child elements are read from the same value store and cast to their element types.
 */
using System.Configuration;

namespace ObviZa.SynchronizationService.Configuration
{
    public class SyncAgentConfigurationElement : ConfigurationElement
    {
        public SyncAgentConfigurationElement()
        {
        }

        [ConfigurationProperty("name", IsRequired = true)]
        public string Name
        {
            get { return (string)this["name"]; }
            set { this["name"] = value; }
        }

        [ConfigurationProperty("obviZaAdapter", IsRequired = true)]
        public ObviZaAdapterConfigurationElement ObviZaAdapter
        {
            get { return (ObviZaAdapterConfigurationElement)this["obviZaAdapter"]; }
            set { this["obviZaAdapter"] = value; }
        }

        [ConfigurationProperty("dataAdapter", IsRequired = true)]
        public DataAdapterConfigurationElement DataAdapter
        {
            get { return (DataAdapterConfigurationElement)this["dataAdapter"]; }
            set { this["dataAdapter"] = value; }
        }

        #region My

        /// <summary>
        /// Constant names for the three entries, matching the literals in the ConfigurationProperty
        /// attributes.
        /// </summary>
        public static class My
        {
            public const string Name = "name";
            public const string ObviZaAdapter = "obviZaAdapter";
            public const string DataAdapter = "dataAdapter";
        }

        #endregion
    }
}
