/*
 * Contract that pairs a data adapter with an ObviZa adapter to load the catalog and synchronize
 * chosen sections in chunks.
 */
namespace ObviZa.SynchronizationService.Data
{
    public interface ISyncAgent
    {
        void LoadCatalog();
        void SynchronizeCatalog(CatalogContents contents, int chunkSize);

        IDataAdapter DataAdapter { get; set; }
        IObviZaAdapter ObviZaAdapter { get; set; }

    }
}
