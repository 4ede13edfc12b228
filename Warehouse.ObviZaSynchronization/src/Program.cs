/*
 * Command-line entry point that writes the given service address, user and password into the
 * executable's configuration, then, when asked, runs one synchronization pass. Without an -http
 * value it exits at once. The saved values are also pushed into the configuration held in memory
 * so this same run sees them. The pass loads the local catalog once and synchronizes each kind of
 * content in a fixed order, with classes, attributes and categories ahead of products and their
 * attribute values.
 */
using System;
using System.Configuration;
using System.Windows.Forms;

using NLog;

using ObviZa.SynchronizationService;
using ObviZa.SynchronizationService.Configuration;
using ObviZa.SynchronizationService.Data;

namespace Warehouse.ObviZaSynchronization
{
  internal class Program
  {
    private static readonly Logger Log = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// Holds the -groups value in parentheses: -groups:1,2 gives "(1,2)", and with no -groups it is
    /// "()".
    /// </summary>
    public static string GroupFilter;

    public static void Main(string[] args)
    {
      // Parse the command line parameters.
      StartupParameters parameters = new StartupParameters(args);

      if (string.IsNullOrEmpty(parameters.SyncHttp))
      {
        return;
      }

      // The path is appended as given, so a trailing slash in -http yields a double slash. A value
      // that is not an absolute URI makes the Uri constructor throw, outside the try below.
      Uri serviceUrl = new Uri(parameters.SyncHttp + "/api/soap/v1/Service.php");

      Configuration configuration = ConfigurationManager.OpenExeConfiguration(Application.ExecutablePath);
      var serviceModel = (System.ServiceModel.Configuration.ClientSection) configuration.GetSection("system.serviceModel/client");
      var obviZaConfiguration = (ObviZaConfigurationSection) configuration.GetSection("obviZaConfiguration");

      // Only the first sync agent and the first client endpoint are changed, which needs both
      // collections to hold at least one entry.
      obviZaConfiguration.SyncAgents[0].ObviZaAdapter.Username = parameters.SyncUser;
      obviZaConfiguration.SyncAgents[0].ObviZaAdapter.Password = parameters.SyncUserPassword;
      serviceModel.Endpoints[0].Address = serviceUrl;
      // Modified writes only the changed sections back to the executable's .config file.
      configuration.Save(ConfigurationSaveMode.Modified);
      // This run's -sync reads them through ConfigurationManager, which holds the file as it was first
      // read: .NET reloads the two sections; Mono's RefreshSection does nothing, but its sections can
      // take the values themselves.
      ConfigurationManager.RefreshSection("obviZaConfiguration");
      ConfigurationManager.RefreshSection("system.serviceModel/client");
      var servedObviZaConfiguration = (ObviZaConfigurationSection) ConfigurationManager.GetSection("obviZaConfiguration");
      if (!servedObviZaConfiguration.IsReadOnly())
      {
        servedObviZaConfiguration.SyncAgents[0].ObviZaAdapter.Username = parameters.SyncUser;
        servedObviZaConfiguration.SyncAgents[0].ObviZaAdapter.Password = parameters.SyncUserPassword;
        ((System.ServiceModel.Configuration.ClientSection) ConfigurationManager.GetSection("system.serviceModel/client")).Endpoints[0].Address = serviceUrl;
      }

      // Prepare the group filter
      GroupFilter = "(" + parameters.SyncGroups + ")";

      // Chunk size
      const int chunkSize = 1000;

      // Without -sync or -synchronize the run only updates the configuration.
      if (parameters.Synchronize)
      {
        // Any exception from creating the agent, loading or synchronizing is logged and ends the
        // pass. Contents after the failing one are skipped, and Main still returns normally.
        try
        {
          ISyncAgentFactory syncAgentFactory = new SyncAgentFactory();
          // SyncAgentName is an empty string when -agent is not given.
          ISyncAgent syncAgent = syncAgentFactory.CreateSyncAgent(parameters.SyncAgentName);

          syncAgent.LoadCatalog();

          Log.Trace(">>> Manufacturers");
          syncAgent.SynchronizeCatalog(CatalogContents.Manufacturers, chunkSize);

          Log.Trace(">>> ProductClasses");
          syncAgent.SynchronizeCatalog(CatalogContents.ProductClasses, chunkSize);

          Log.Trace(">>> ProductClassesAttributes");
          syncAgent.SynchronizeCatalog(CatalogContents.ProductClassAttributes, chunkSize);

          Log.Trace(">>> ProductClassesAttributesValues");
          syncAgent.SynchronizeCatalog(CatalogContents.ProductClassAttributeValues, chunkSize);

          Log.Trace(">>> Categories");
          syncAgent.SynchronizeCatalog(CatalogContents.Categories, chunkSize);

          Log.Trace(">>> Products");
          syncAgent.SynchronizeCatalog(CatalogContents.Products, chunkSize);

          Log.Trace(">>> ProductAttributeValues");
          syncAgent.SynchronizeCatalog(CatalogContents.ProductsAttributesValues, chunkSize);
        }
        catch (Exception e)
        {
          Log.Error(e);
        }
      }
    }
  }
}
