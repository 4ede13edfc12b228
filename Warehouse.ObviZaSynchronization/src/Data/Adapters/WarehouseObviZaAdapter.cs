using ObviZa.SynchronizationService.Data;
using ObviZa.SynchronizationService.Data.Adapters;
using ObviZa.SynchronizationService.Data.Entities;
using ObviZa.SynchronizationService.ObviZaService;

namespace Warehouse.ObviZaSynchronization.Data.Adapters
{
  /// <summary>
  /// Implements the adapter pattern for the ensurance of data exchange between the
  /// local product catalog source (src) and the ObviZa remote product catalog (dst).
  /// </summary>
  public class WarehouseObviZaAdapter : ObviZaAdapterBase
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    public WarehouseObviZaAdapter() : base()
    {
    }

    /// <summary>
    /// Retrieves data from the ObviZa remote product catalog (dst) and
    /// assigns the whole corresponding data to the local catalog instance.
    /// </summary>
    /// <param name="catalog">ObviZa remote product catalog (dst).</param>
    /// <param name="contents">Kind of contents to retrieve from the ObviZa endpoint (Categories, Manufacturers, etc.)</param>
    public override void UpdateCatalogFromObviZa(Catalog catalog, CatalogContents contents)
    {
       // One proxy, header and request are built per call, so each content kind gets its own
       // service client.
       Log.Trace("Preparing service.getSync() request...");
       SoapApiServiceInterfaceClient soapClient = CreateObviZaServiceProxy(); // For the service interface proxy.
       try
       {
         scSoapApiRequestHeader headers = CreateRequestHeader();                    // For the request headers.
         scSoapApiSyncRequest request = CreateSyncRequest(catalog, contents);       // For the request body parameters.

         scSoapApiSyncResponse res;

         // Call the sync method.
         Log.Trace("Calling service.getSync()...");
         // The whole remote list for the requested contents comes back in this one response, with no
         // chunking on the read side.
         soapClient.getSync(headers, request, out res);
         Log.Trace("Applying service.getSync() response to catalog...");

         // Collect the sync results.
         ApplySyncResponse(catalog, res);
       }
       finally
       {
         // The proxy is closed, or aborted when its channel faulted, also when the call throws.
         CloseObviZaServiceProxy(soapClient);
       }
    }

    /// <summary>
    /// Retrieves data from the local product catalog (src) and updates this data
    /// against the ObviZa remote product catalog (dst).
    /// </summary>
    /// <param name="catalog">Product catalog (src).</param>
    /// <param name="contents">Kind of contents to update into the ObviZa endpoint (Categories, Manufacturers, etc.).</param>
    /// <param name="chunkSize">Maximum number of items to be processed and sent per call.</param>
    public override void UpdateObviZaFromCatalog(Catalog catalog, CatalogContents contents, int chunkSize)
    {
      Log.Trace("Preparing service.modify() request...");
      SoapApiServiceInterfaceClient soapClient = CreateObviZaServiceProxy(); // For the service interface proxy.
      try
      {
        scSoapApiRequestHeader headers = CreateRequestHeader();                  // For the request headers.
        scSoapApiModifyRequest request = CreateModifyRequest(catalog, contents);     // For the request body parameters.

        // Nothing to send.
        if (ModifyRequestIsEmpty(request))
          return;

        // Split into chunks.
        scSoapApiModifyRequest[] requests = SplitRequest(request, chunkSize);

        // Chunks are sent one after another and each response is applied to the catalog before the
        // next call; if one call throws, the later chunks are not sent and the earlier ones stay
        // applied.
        for (int i = 0; i < requests.Length; i++)
        {
          Log.Trace("Calling service.modify() [{0}/{1} x{2}]...", i + 1, requests.Length, chunkSize);
          scSoapApiModifyResponse result;
          soapClient.modify(headers, requests[i], out result);
          Log.Trace("Applying service.modify() response to catalog...");
          ApplyModifyResponse(catalog, result);
        }
      }
      finally
      {
        // The proxy is closed, or aborted when its channel faulted, also on the early return and
        // when a call throws.
        CloseObviZaServiceProxy(soapClient);
      }
    }
  }
}
