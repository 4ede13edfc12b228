/*
 * Defines the root obviZaConfiguration section, whose only setting is the required syncAgents
 * collection of per-agent elements.
 */
using System.Configuration;
using ObviZa.SynchronizationService.Data;

namespace ObviZa.SynchronizationService.Configuration
{
    public class ObviZaConfigurationSection : ConfigurationSection
    {
        [ConfigurationProperty("syncAgents", IsRequired = true)]
        public SyncAgentConfigurationCollection SyncAgents
        {
            // The as cast gives null instead of throwing if the stored value is not a
            // SyncAgentConfigurationCollection.
            get { return this["syncAgents"] as SyncAgentConfigurationCollection; }
            set { this["syncAgents"] = value; }
        }

        #region My

        public static class My
        {
            public const string SyncAgents = "syncAgents";
        }

        #endregion
    }
}
