/*
 * Holds the syncAgent entries of the configuration, each keyed by its name attribute, and offers
 * lookup by position or by name.
 */
using System.Configuration;

namespace ObviZa.SynchronizationService.Configuration
{
    [ConfigurationCollection(typeof(SyncAgentConfigurationElement), AddItemName = "syncAgent", CollectionType = ConfigurationElementCollectionType.BasicMap)]
    public class SyncAgentConfigurationCollection : ConfigurationElementCollection
    {
        public SyncAgentConfigurationCollection()
        {
        }

        public override ConfigurationElementCollectionType CollectionType
        {
            get
            {
                return ConfigurationElementCollectionType.AddRemoveClearMap;
            }
        }

        public SyncAgentConfigurationElement this[int index]
        {
            get
            {
                return (SyncAgentConfigurationElement)BaseGet(index);
            }
            set
            {
                // The element at that position is removed first, so BaseAdd puts the new one in
                // the same slot instead of shifting it along.
                if (BaseGet(index) != null)
                    BaseRemoveAt(index);

                BaseAdd(index, value);
            }
        }
        
        /// <summary>
        /// Hides the base string indexer to return the typed element. It returns null when no agent
        /// has that name.
        /// </summary>
        public new SyncAgentConfigurationElement this[string name]
        {
            get
            {
                return (SyncAgentConfigurationElement)BaseGet(name);
            }
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new SyncAgentConfigurationElement();
        }
        
        /// <summary>
        /// Entries are keyed by Name, so two syncAgent entries with the same name share one key.
        /// </summary>
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((SyncAgentConfigurationElement)element).Name;
        }
    }
}
