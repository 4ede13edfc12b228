using System.Linq;
using ObviZa.SynchronizationService.Data;
using ObviZa.SynchronizationService.Data.Adapters;
using ObviZa.SynchronizationService.Data.Entities;
using ObviZa.SynchronizationService.ObviZaService;
using Xunit;

namespace ObviZa.Tests
{
    public class ObviZaAdapterTests
    {
        // Opens the adapter's protected steps; the replies are fed as proxy objects, no network.
        class Adapter : ObviZaAdapterBase
        {
            public void ApplySync(Catalog catalog, scSoapApiSyncResponse response) { ApplySyncResponse(catalog, response); }
            public scSoapApiModifyRequest Modify(Catalog catalog) { return CreateModifyRequest(catalog, CatalogContents.All); }
            public scSoapApiModifyRequest[] Split(scSoapApiModifyRequest request, int chunkSize) { return SplitRequest(request, chunkSize); }
        }

        static scSoapApiProductSyncInfoResult Result(string syncId, int id, scSoapApiOperationType operation)
        {
            // ProductSyncId matches Product.Id; ProductId becomes the entity's ObviZaId.
            return new scSoapApiProductSyncInfoResult { ProductSyncId = syncId, ProductId = id, Operation = operation };
        }

        [Fact]
        public void GetSyncReplySetsEntityStatesAndModifySendsOnlyThose()
        {
            var catalog = new Catalog();
            foreach (var id in new[] { "P1", "P2", "P3" }) catalog.Products.Add(new Product { Id = id });
            var adapter = new Adapter();

            // P9 is not in the catalog: the DELETE adds it, found later by ObviZaId 9 and marked
            // Deleted.
            adapter.ApplySync(catalog, new scSoapApiSyncResponse { ProductSyncInfoResult = new[] {
                Result("P1", 0, scSoapApiOperationType.INSERT),
                Result("P2", 42, scSoapApiOperationType.UPDATE),
                Result("P9", 9, scSoapApiOperationType.DELETE) } });

            Assert.Equal(EntityState.New, catalog.Products.FindById("P1").State);
            Assert.Equal(EntityState.Modified, catalog.Products.FindById("P2").State);
            Assert.Equal(42, catalog.Products.FindById("P2").ObviZaId);
            // P3 is missing from the reply, so it stays Synchronized.
            Assert.Equal(EntityState.Synchronized, catalog.Products.FindById("P3").State);
            Assert.Equal(EntityState.Deleted, catalog.Products.FindByObviZaId(9).State);
            // The modify request carries only the products the reply marked, in reply order; P3 is
            // left out.
            var operations = adapter.Modify(catalog).ProductOperation;
            Assert.Equal(new[] { "P1 INSERT", "P2 UPDATE", "P9 DELETE" },
                operations.Select(o => o.Product.ProductSyncInfo.ProductSyncId + " " + o.Operation));
        }

        [Fact]
        public void SplitRequestCutsOperationsIntoChunks()
        {
            var request = new scSoapApiModifyRequest
            {
                AllowPartialSuccess = true,
                ProductOperation = Enumerable.Range(0, 4).Select(i => new scSoapApiProductOperation()).ToArray(),
                CategoryOperation = new[] { new scSoapApiCategoryOperation() }
            };
            var adapter = new Adapter();

            // Size 2: four products make two chunks of 2, and the single category goes in the
            // first chunk.
            var chunks = adapter.Split(request, 2);

            // Slice k of every kind per request, and no request with every list empty.
            Assert.Equal(new[] { 2, 2 }, chunks.Select(r => r.ProductOperation?.Length ?? 0));
            Assert.Equal(new[] { 1, 0 }, chunks.Select(r => r.CategoryOperation?.Length ?? 0));
            // Operations are passed by reference into the chunks.
            Assert.Same(request.ProductOperation[2], chunks[1].ProductOperation[0]);
            Assert.All(chunks, r => Assert.True(r.AllowPartialSuccess));
            // A chunk size of 0 returns the request itself as the only element.
            Assert.Same(request, Assert.Single(adapter.Split(request, 0)));
        }
    }
}
