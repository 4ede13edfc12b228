// ObviZaAdapterBase imports this namespace; nothing of it is used.
namespace ObviZa.SynchronizationService.Data.ValueTypes
{
}
