/*
 * Contract that creates a sync agent selected by a string name.
 */
namespace ObviZa.SynchronizationService.Data
{
    public interface ISyncAgentFactory
    {
        ISyncAgent CreateSyncAgent(string name);
    }
}
