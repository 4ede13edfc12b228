/*
 * Runs one synchronization between a local data adapter and the ObviZa adapter. LoadCatalog must
 * run before SynchronizeCatalog, because the catalog it stores is what both update steps receive.
 */
using System.Linq;
using NLog;

namespace ObviZa.SynchronizationService.Data
{
    public class SyncAgent : ISyncAgent
    {
        /// <summary>
        /// Leaves both adapters null until the properties are set.
        /// </summary>
        public SyncAgent()
        {
        }

        public SyncAgent(IObviZaAdapter obviZaAdapter, IDataAdapter dataAdapter)
        {
            ObviZaAdapter = obviZaAdapter;
            DataAdapter = dataAdapter;
        }

        public virtual void LoadCatalog()
        {
            Log.Trace("Loading catalog...");
            Catalog = DataAdapter.LoadCatalog();
        }

        /// <summary>
        /// Changes from ObviZa are applied to the catalog first, and then the catalog is pushed to
        /// ObviZa in chunks of chunkSize. Both steps are limited to the contents flags.
        /// </summary>
        public virtual void SynchronizeCatalog(CatalogContents contents, int chunkSize)
        {
            Log.Trace("Updating catalog from ObviZa...");
            ObviZaAdapter.UpdateCatalogFromObviZa(Catalog, contents);
            Log.Trace("Updating ObviZa from catalog...");
            ObviZaAdapter.UpdateObviZaFromCatalog(Catalog, contents, chunkSize);
        }

        public IObviZaAdapter ObviZaAdapter { get; set; }
        public IDataAdapter DataAdapter { get; set; }

        protected Catalog Catalog { get; set; }
        /// <summary>
        /// One logger is shared by every instance.
        /// </summary>
        protected static Logger Log = LogManager.GetCurrentClassLogger();
    }
}
