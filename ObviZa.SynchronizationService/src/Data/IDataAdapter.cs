/*
 * Contract for loading a Catalog; the data provider and entity factory are exposed as settable
 * dependencies.
 */
namespace ObviZa.SynchronizationService.Data
{
    public interface IDataAdapter
    {
        Catalog LoadCatalog();

        IEntityFactory EntityFactory { get; set; }

        IDataProvider DataProvider { get; set; }
    }
}
