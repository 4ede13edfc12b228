/*
 * Contract for moving catalog data both ways between a local Catalog and the remote ObviZa
 * service. Each direction is limited to the CatalogContents sections passed in, and outbound
 * updates take a chunk size.
 */
namespace ObviZa.SynchronizationService.Data

{
    public enum ObviZaAdapterSyncMode
    {
        Strict,
        KeepNotSynced
    }

    public interface IObviZaAdapter
    {
        void UpdateCatalogFromObviZa(Data.Catalog catalog, Data.CatalogContents contents);
        void UpdateObviZaFromCatalog(Data.Catalog catalog, Data.CatalogContents contents, int chunkSize);

        string EndpointName { get; set; }
        ObviZaAdapterSyncMode SyncMode { get; set; }
        
        /// <summary>
        /// Credentials that are settable for sending in request headers.
        /// </summary>
        string RequestHeaderUsername { get; set; }
        string RequestHeaderPassword { get; set; }

    }

}
