using System;
using ObviZa.SynchronizationService.Configuration;
using ObviZa.SynchronizationService.Data;

namespace ObviZa.SynchronizationService
{
  /// <summary>
  /// Builds the sync agent named in the obviZaConfiguration section: both adapters are created
  /// from their type attributes, and the shop adapter gets the section's endpoint name, sync mode
  /// and credentials.
  /// </summary>
  public class SyncAgentFactory : ISyncAgentFactory
  {
    public ISyncAgent CreateSyncAgent(string name)
    {
      SyncAgentConfigurationElement agentConfiguration = ConfigurationProvider.ObviZaConfiguration.SyncAgents[name];

      IObviZaAdapter obviZaAdapter = (IObviZaAdapter) Activator.CreateInstance(Type.GetType(agentConfiguration.ObviZaAdapter.Type, true));
      obviZaAdapter.EndpointName = agentConfiguration.ObviZaAdapter.EndpointName;
      obviZaAdapter.SyncMode = agentConfiguration.ObviZaAdapter.SyncMode;
      obviZaAdapter.RequestHeaderUsername = agentConfiguration.ObviZaAdapter.Username;
      obviZaAdapter.RequestHeaderPassword = agentConfiguration.ObviZaAdapter.Password;

      IDataAdapter dataAdapter = (IDataAdapter) Activator.CreateInstance(Type.GetType(agentConfiguration.DataAdapter.Type, true));

      return new SyncAgent(obviZaAdapter, dataAdapter);
    }
  }
}
