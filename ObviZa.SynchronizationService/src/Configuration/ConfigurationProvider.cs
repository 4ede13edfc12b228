/*
 * Loads the "obviZaConfiguration" section once, on first use of the class, and keeps it in a
 * property that is null if the section is absent or of another type.
 */
using System.Configuration;

namespace ObviZa.SynchronizationService.Configuration
{
    public static class ConfigurationProvider
    {
        static ConfigurationProvider()
        {
            ObviZaConfiguration = ConfigurationManager.GetSection("obviZaConfiguration") as ObviZaConfigurationSection;
        }

        public static ObviZaConfigurationSection ObviZaConfiguration { get; private set; }
    }
}
