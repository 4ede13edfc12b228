/*
 * Synchronizes a local Catalog with the ObviZa SOAP service in two directions, through a WCF
 * client proxy that is opened and closed once per update call. UpdateCatalogFromObviZa sends an
 * identifier and hash code for every entity of each selected kind to getSync, then marks the
 * entities the service names in its answer as New, Modified or deleted. UpdateObviZaFromCatalog
 * turns each not-yet-synchronized entity into an INSERT, UPDATE or DELETE operation, splits the
 * operations into chunks, sends each chunk to modify and marks the entities the service confirms.
 * Seven entity kinds use the same four steps, and every step is a virtual method a subclass can
 * replace.
 */
using ObviZa.SynchronizationService.Data.Entities;
using ObviZa.SynchronizationService.Data.ValueTypes;
using ObviZa.SynchronizationService.ObviZaService;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;

namespace ObviZa.SynchronizationService.Data.Adapters
{
    /// <summary>
    /// Base adapter whose public entry points stay fixed while every request builder, response
    /// applier and converter is protected virtual, so a subclass can change one entity kind or one
    /// mapping without repeating the call, chunking and proxy handling.
    /// </summary>
    public class ObviZaAdapterBase : IObviZaAdapter
    {
        /// <summary>
        /// Static, so one logger is shared by every instance and every subclass; it receives trace
        /// steps, warnings for rejected operations and errors for entries that could not be
        /// applied.
        /// </summary>
        protected static NLog.Logger Log = NLog.LogManager.GetCurrentClassLogger();

        #region IObviZaAdapter Members

        /// <summary>
        /// Runs one getSync round trip: the header and request are built before the call, and the
        /// response is applied to the same catalog instance, so entity states change in place. Only
        /// the kinds flagged in contents are put into the request, but all seven result arrays are
        /// handed to ApplySyncResponse, whose per-kind steps skip null or empty arrays. An
        /// exception from the call or from applying the response propagates to the caller after the
        /// proxy is released.
        /// </summary>
        public virtual void UpdateCatalogFromObviZa(Catalog catalog, CatalogContents contents)
        {
            Log.Trace("Preparing service.getSync() request...");
            SoapApiServiceInterfaceClient client = CreateObviZaServiceProxy();
            try
            {
                scSoapApiRequestHeader header = CreateRequestHeader();
                scSoapApiSyncRequest request = CreateSyncRequest(catalog, contents);
                Log.Trace("Calling service.getSync()...");
                scSoapApiSyncResponse response;
                client.getSync(header, request, out response);
                Log.Trace("Applying service.getSync() response to catalog...");
                ApplySyncResponse(catalog, response);
            }
            finally
            {
                // The proxy is closed, or aborted when its channel faulted, also when the call throws.
                CloseObviZaServiceProxy(client);
            }
        }

        /// <summary>
        /// Sends the catalog's pending changes with one proxy and one header for all chunks. Each
        /// chunk's response is applied before the next chunk is sent, so when a later chunk throws,
        /// the entities confirmed by earlier chunks keep their new states. A chunkSize of 0 sends
        /// everything in one modify call; for example 250 pending operations of one kind with
        /// chunkSize 100 give three calls of 100, 100 and 50.
        /// </summary>
        public virtual void UpdateObviZaFromCatalog(Catalog catalog, CatalogContents contents, int chunkSize)
        {
            Log.Trace("Preparing service.modify() request...");
            SoapApiServiceInterfaceClient client = CreateObviZaServiceProxy();
            try
            {
                scSoapApiRequestHeader header = CreateRequestHeader();
                scSoapApiModifyRequest request = CreateModifyRequest(catalog, contents);

                // When no entity of the selected kinds produced an operation, no modify call is
                // made at all.
                if (ModifyRequestIsEmpty(request))
                    return;
            
                // Slicing happens per kind, so one chunk can mix manufacturers, categories and
                // products; see SplitRequest for how the chunks are cut.
                scSoapApiModifyRequest[] requests = SplitRequest(request, chunkSize);
                for (int i = 0; i < requests.Length; i++)
                {
                    // The bracket shows the one-based chunk number, the chunk count and the
                    // configured chunk size, not the actual size of this chunk.
                    Log.Trace("Calling service.modify() [{0}/{1} x{2}]...", (i + 1), requests.Length, chunkSize);
                    scSoapApiModifyResponse response;
                    client.modify(header, requests[i], out response);
                    Log.Trace("Applying service.modify() response to catalog...");
                    ApplyModifyResponse(catalog, response);
                }  
            }
            finally
            {
                // The proxy is closed, or aborted when its channel faulted, also on the early return
                // and when a call throws.
                CloseObviZaServiceProxy(client);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Name of the WCF client endpoint configuration handed to the proxy constructor; it has to
        /// be set before either update method runs.
        /// </summary>
        public string EndpointName { get; set; }

        /// <summary>
        /// Read only by CreateSyncRequest, where the Strict value turns on ReturnNonSynced in the
        /// getSync request.
        /// </summary>
        public ObviZaAdapterSyncMode SyncMode { get; set; }

        /// <summary>
        /// Copied, together with RequestHeaderPassword, into the header that CreateRequestHeader
        /// builds for each update call.
        /// </summary>
        public string RequestHeaderUsername { get; set; }

        public string RequestHeaderPassword { get; set; }

        #endregion

        #region Generalized creation & application of SyncInfo

        /// <summary>
        /// Builds a new client from the named endpoint configuration on every call; a subclass can
        /// override this to supply a differently configured client, and the update methods release
        /// whatever it returns.
        /// </summary>
        protected virtual SoapApiServiceInterfaceClient CreateObviZaServiceProxy()
        {
            return new SoapApiServiceInterfaceClient(EndpointName);
        }

        /// <summary>
        /// Closes a proxy made by CreateObviZaServiceProxy, or aborts it when its channel faulted.
        /// </summary>
        protected static void CloseObviZaServiceProxy(SoapApiServiceInterfaceClient client)
        {
            // In WCF, Close on a faulted channel throws instead of releasing it, which would also
            // hide the original exception when called from a finally block, so a faulted proxy is
            // aborted and any other state is closed gracefully.
            if (client.State == CommunicationState.Faulted) client.Abort(); else client.Close();
        }

        /// <summary>
        /// The request carries sync info for every entity of each selected kind, not only pending
        /// ones; kinds whose flag is missing keep a null array. The fixed order of the flag checks
        /// matches the order in which ApplySyncResponse processes the results.
        /// </summary>
        protected virtual scSoapApiSyncRequest CreateSyncRequest(Catalog catalog, CatalogContents contents)
        {
            scSoapApiSyncRequest request = new scSoapApiSyncRequest();
            // True only when SyncMode equals Strict; every other mode sends false.
            request.ReturnNonSynced = (SyncMode == ObviZaAdapterSyncMode.Strict);

            // HasFlag tests each bit separately, so a contents value combining several flags fills
            // several arrays, and a value with none of these bits set yields a request with only
            // ReturnNonSynced filled.
            if (contents.HasFlag(CatalogContents.Manufacturers))
                request.ManufacturerSyncInfo = CreateManufacturersSyncInfo(catalog);

            if (contents.HasFlag(CatalogContents.Categories))
                request.CategorySyncInfo = CreateCategoriesSyncInfo(catalog);

            if (contents.HasFlag(CatalogContents.ProductClasses))
                request.ProductClassSyncInfo = CreateProductClassesSyncInfo(catalog);

            if (contents.HasFlag(CatalogContents.ProductClassAttributes))
                request.ProductClassAttributeSyncInfo = CreateProductClassAttributesSyncInfo(catalog);

            if (contents.HasFlag(CatalogContents.ProductClassAttributeValues))
                request.ProductClassAttributeValueSyncInfo = CreateProductClassAttributeValuesSyncInfo(catalog);

            if (contents.HasFlag(CatalogContents.Products))
                request.ProductSyncInfo = CreateProductsSyncInfo(catalog);

            if (contents.HasFlag(CatalogContents.ProductsAttributesValues))
                request.ProductAttributeValueSyncInfo = CreateProductAttributeValuesSyncInfo(catalog);

            return request;
        }

        /// <summary>
        /// Results are applied kind by kind in a fixed order, manufacturers first and product
        /// attribute values last; each per-kind method ignores a null or empty array, so kinds that
        /// were not requested leave the catalog untouched.
        /// </summary>
        protected virtual void ApplySyncResponse(Catalog catalog, scSoapApiSyncResponse response)
        {
            ApplyManufacturersSyncResponse(catalog, response.ManufacturerSyncInfoResult);
            ApplyCategoriesSyncResponse(catalog, response.CategorySyncInfoResult);
            ApplyProductClassesSyncResponse(catalog, response.ProductClassSyncInfoResult);
            ApplyProductClassAttributesSyncResponse(catalog, response.ProductClassAttributeSyncInfoResult);
            ApplyProductClassAttributeValuesSyncResponse(catalog, response.ProductClassAttributeValueSyncInfoResult);
            ApplyProductsSyncResponse(catalog, response.ProductSyncInfoResult);
            ApplyProductAttributeValuesSyncResponse(catalog, response.ProductAttributeValueSyncInfoResult);
        }

        #endregion

        #region Generalized creation & application of ModifyOperations

        /// <summary>
        /// Unlike the sync request, only entities from each list's NotSynchronized view are turned
        /// into operations, and entities whose state maps to no operation are dropped by the
        /// per-kind builders.
        /// </summary>
        protected virtual scSoapApiModifyRequest CreateModifyRequest(Catalog catalog, CatalogContents contents)
        {
            scSoapApiModifyRequest request = new scSoapApiModifyRequest();
            // Lets the service accept the valid operations of a request even when others fail;
            // SplitRequest copies this flag into every chunk, and the per-item status codes are
            // what ApplyModifyResponse<T> reads.
            request.AllowPartialSuccess = true;
            
            if (contents.HasFlag(CatalogContents.Manufacturers))
                request.ManufacturerOperation = CreateManufacturersModifyOperations(catalog);

            if (contents.HasFlag(CatalogContents.Categories))
                request.CategoryOperation = CreateCategoriesModifyOperations(catalog);

            if (contents.HasFlag(CatalogContents.ProductClasses))
                request.ProductClassOperation = CreateProductClassesModifyOperations(catalog);

            if (contents.HasFlag(CatalogContents.ProductClassAttributes))
                request.ProductClassAttributeOperation = CreateProductClassAttributesModifyOperations(catalog);

            if (contents.HasFlag(CatalogContents.ProductClassAttributeValues))
                request.ProductClassAttributeValueOperation = CreateProductClassAttributeValuesModifyOperations(catalog);

            if (contents.HasFlag(CatalogContents.Products))
                request.ProductOperation = CreateProductsModifyOperations(catalog);

            if (contents.HasFlag(CatalogContents.ProductsAttributesValues))
                request.ProductAttributeValueOperation = CreateProductAttributeValuesModifyOperations(catalog);

            return request;
        }

        /// <summary>
        /// Same fixed kind order as ApplySyncResponse; with chunked requests it runs once per
        /// chunk, each time only on the results that chunk returned.
        /// </summary>
        protected virtual void ApplyModifyResponse(Catalog catalog, scSoapApiModifyResponse response)
        {
            ApplyManufacturersModifyResponse(catalog, response.ManufacturerOperationResult);
            ApplyCategoriesModifyResponse(catalog, response.CategoryOperationResult);
            ApplyProductClassesModifyResponse(catalog, response.ProductClassOperationResult);
            ApplyProductClassAttributesModifyResponse(catalog, response.ProductClassAttributeOperationResult);
            ApplyProductClassAttributeValuesModifyResponse(catalog, response.ProductClassAttributeValueOperationResult);
            ApplyProductsModifyResponse(catalog, response.ProductOperationResult);
            ApplyProductAttributeValuesModifyResponse(catalog, response.ProductAttributeValueOperationResult);
        }

        /// <summary>
        /// Applies one getSync result entry to the local list: INSERT and UPDATE reset the entity's
        /// state so the next modify pass sends it, and DELETE removes the entry through the list's
        /// own Delete method. Operation values other than these three leave the list unchanged.
        /// </summary>
        protected virtual void ApplySyncResponse<T>(EntityList<T> entities, string Id, int obviZaId, scSoapApiOperationType operation) where T : class, IEntity, new()
        {
            // The try covers every case, so a missing entity or a failing Delete is logged as an
            // error and the caller's loop carries on with the next result entry instead of
            // aborting the whole response.
            try
            {
                switch (operation)
                {
                    case scSoapApiOperationType.INSERT:
                        // When FindById finds no entity, the state assignment below throws, and
                        // the catch turns that into a logged error for this one entry.
                        T existsT = entities.FindById(Id);
                        // Only the state changes here. ObviZaId is left as it is, because the
                        // shop has not assigned one yet.
                        existsT.State = EntityState.New;
                        break;
                    // The service already knows this entity, so its shop-side id is stored before
                    // the state is set, letting the next UPDATE operation send that id with its
                    // Specified flag set.
                    case scSoapApiOperationType.UPDATE:
                        T updatedT = entities.FindById(Id);
                        updatedT.ObviZaId = obviZaId;
                        updatedT.State = EntityState.Modified;
                        break;
                    // Both identifiers are passed, leaving it to the list to decide which one
                    // locates the entry to remove.
                    case scSoapApiOperationType.DELETE:
                        entities.Delete(Id, obviZaId);
                        break;
                }
            }
            catch(Exception ex)
            {
                // The type name fills both {0} placeholders, and the full exception text, stack
                // trace included, is appended to the message.
                Log.Error("ApplySyncResponse<{0}>() failed for operation {1} over {0} with Id='{2}' and ObviZaId='{3}'.\n" + ex.ToString(), typeof(T).Name, operation, Id, obviZaId);
            }
        }

        /// <summary>
        /// Records the outcome of one modify operation on the local entity. SUCCESS adds the
        /// Synchronized flag to the state matching the operation, for example a successful INSERT
        /// with obviZaId 57 stores 57 and sets New | Synchronized. Any other status only logs a
        /// warning with the service's message, leaving the entity's state and id as they were.
        /// </summary>
        protected virtual void ApplyModifyResponse<T>(EntityList<T> entities, string Id, int obviZaId, scSoapApiOperationType operation, scSoapApiOperationStatusCode statusCode, string message) where T : class, IEntity, new()
        {
            // The catalog Id is tried first; the ObviZaId fallback finds entities whose result
            // carries an id the service knows but whose catalog Id lookup returned null.
            T entity = entities.FindById(Id) ?? entities.FindByObviZaId(obviZaId);
            if (statusCode == scSoapApiOperationStatusCode.SUCCESS)
            {
                // A success that matches no local entity cannot be recorded anywhere, so it is
                // logged as an error and skipped.
                if (entity == null)
                {
                    Log.Error("ApplyModifyResponse<{0}>() failed for {3} operation marked SUCCESS, because {0} with ObviZaId='{1}' or Id='{2}' was not found in the catalog.", typeof(T).Name, obviZaId, Id, operation);
                    return;
                }

                switch (operation)
                {
                    // An INSERT result carries the id the service assigned, and storing it here is
                    // what later UPDATE and DELETE operations send back as the entity's id.
                    case scSoapApiOperationType.INSERT:
                        entity.ObviZaId = obviZaId;
                        // The combined value keeps the New flag next to Synchronized;
                        // GetEntityOperationType matches only single state values, so this
                        // combination maps to no operation there.
                        entity.State = EntityState.New | EntityState.Synchronized;
                        break;
                    case scSoapApiOperationType.UPDATE:
                        entity.ObviZaId = obviZaId;
                        entity.State = EntityState.Modified | EntityState.Synchronized;
                        break;
                    // A confirmed delete keeps the entity in the list and only marks it; its
                    // ObviZaId is not touched.
                    case scSoapApiOperationType.DELETE:
                        entity.State = EntityState.Synchronized | EntityState.Deleted;
                        break;
                    // Result entries with any other operation value are ignored even when marked
                    // SUCCESS.
                    default:
                        break;
                }
            }
            else
            {
                // Failures are logged as warnings, not errors, because AllowPartialSuccess makes
                // rejected single operations an expected outcome.
                Log.Warn("{3} failed for {0} with ObviZaId='{1}', Id='{2}': {4}", typeof(T).Name, obviZaId, Id, operation, message);
            }
        }

        /// <summary>
        /// True when every one of the seven operation arrays is null or has length zero; a single
        /// operation of any kind makes it false.
        /// </summary>
        protected virtual bool ModifyRequestIsEmpty(scSoapApiModifyRequest request)
        {
            return (request.ManufacturerOperation == null || request.ManufacturerOperation.Length == 0)
                && (request.CategoryOperation == null || request.CategoryOperation.Length == 0)
                && (request.ProductClassOperation == null || request.ProductClassOperation.Length == 0)
                && (request.ProductClassAttributeOperation == null || request.ProductClassAttributeOperation.Length == 0)
                && (request.ProductClassAttributeValueOperation == null || request.ProductClassAttributeValueOperation.Length == 0)
                && (request.ProductOperation == null || request.ProductOperation.Length == 0)
                && (request.ProductAttributeValueOperation == null || request.ProductAttributeValueOperation.Length == 0);
        }

        /// <summary>
        /// Cuts each kind's array into consecutive slices of chunkSize and groups the slices with
        /// the same index into one request. For example, with chunkSize 2, five manufacturer
        /// operations and one category operation give three requests: two manufacturers plus the
        /// category, then two manufacturers, then one manufacturer. The result keeps the original
        /// operation order within each kind.
        /// </summary>
        protected virtual scSoapApiModifyRequest[] SplitRequest(scSoapApiModifyRequest completeRequest, int chunkSize)
        {
            // Zero means no splitting: the original request object itself is returned as the only
            // element.
            if (chunkSize == 0) return new scSoapApiModifyRequest[] { completeRequest };

            var list = new List<scSoapApiModifyRequest>();

            // Shared with every GetChunk call through ref; it is reset once per round and can only
            // be switched on, so it ends each round as true if any kind still had items.
            bool hasData;
            int chunk = 0;
            // The loop keeps going while at least one kind returned a slice for the current index.
            // Once every GetChunk call returns null, that empty request is left out and the loop
            // stops.
            do
            {
                hasData = false;

                scSoapApiModifyRequest request = new scSoapApiModifyRequest()
                {
                    AllowPartialSuccess = completeRequest.AllowPartialSuccess,
                    ManufacturerOperation = GetChunk(completeRequest.ManufacturerOperation, chunk, chunkSize, ref hasData),
                    CategoryOperation = GetChunk(completeRequest.CategoryOperation, chunk, chunkSize, ref hasData),
                    ProductClassOperation = GetChunk(completeRequest.ProductClassOperation, chunk, chunkSize, ref hasData),
                    ProductClassAttributeOperation = GetChunk(completeRequest.ProductClassAttributeOperation, chunk, chunkSize, ref hasData),
                    ProductClassAttributeValueOperation = GetChunk(completeRequest.ProductClassAttributeValueOperation, chunk, chunkSize, ref hasData),
                    ProductOperation = GetChunk(completeRequest.ProductOperation, chunk, chunkSize, ref hasData),
                    ProductAttributeValueOperation = GetChunk(completeRequest.ProductAttributeValueOperation, chunk, chunkSize, ref hasData)
                };

                // The round that finds no data is both dropped and the last one, so the list holds
                // exactly the non-empty chunks and a completely empty request yields an empty
                // array.
                if (hasData) list.Add(request);
                chunk++;
            }
            while (hasData);

            return list.ToArray();
        }

        /// <summary>
        /// Returns the items with indexes from chunk * chunkSize up to but excluding (chunk + 1) *
        /// chunkSize, clipped to the array length. For example, a length of 5 with chunk 2 and
        /// chunkSize 2 returns only the item at index 4.
        /// </summary>
        protected virtual T[] GetChunk<T>(T[] allItems, int chunk, int chunkSize, ref bool hasData)
        {
            // A null array or a start index at or past the end gives null, so that kind's field
            // stays null in the chunk, and hasData is left as it was.
            if (allItems == null || allItems.Length <= chunk * chunkSize)
                return null;

            List<T> list = new List<T>();
            // Set only when at least one item will be returned, which is what keeps SplitRequest's
            // loop running.
            hasData = true;

            // The upper bound is the smaller of the array length and the next chunk's start index,
            // so the last chunk of a kind may be shorter than chunkSize.
            for (int i = chunk * chunkSize; i < Math.Min(allItems.Length, (chunk + 1) * chunkSize); i++)
            {
                list.Add(allItems[i]);
            }

            return list.ToArray();
        }

        #endregion

        #region General data conversion helper methods

        /// <summary>
        /// A new header object is built per update call and reused for every chunk of that call, so
        /// property changes made during a call take effect only on the next one.
        /// </summary>
        protected virtual scSoapApiRequestHeader CreateRequestHeader()
        {
            return new scSoapApiRequestHeader() { Username = RequestHeaderUsername, Password = RequestHeaderPassword };
        }

        /// <summary>
        /// Maps each key and value pair of the localizable string to one element with the key as
        /// language code, keeping the enumeration order. A null input gives null, while an input
        /// with no entries gives an empty array.
        /// </summary>
        protected virtual scSoapApiMultilanguageText[] ConvertToMultilanguageText(LocalizableString value)
        {
            if (value == null)
                return null;

            List<scSoapApiMultilanguageText> list = new List<scSoapApiMultilanguageText>();
            foreach (var item in value)
            {
                list.Add(new scSoapApiMultilanguageText() { lang = item.Key, Value = item.Value });
            }
            return list.ToArray();
        }

        /// <summary>
        /// Translates the local state into the operation to send: Synchronized gives null, meaning
        /// nothing to send, and New, Modified and Deleted map to INSERT, UPDATE and DELETE. The
        /// switch compares whole values, so any other state, including a combination such as New |
        /// Synchronized, throws NotSupportedException and stops building the whole request.
        /// </summary>
        protected virtual scSoapApiOperationType? GetEntityOperationType(IEntity entity)
        {
            switch (entity.State)
            {
                case EntityState.Synchronized:
                    return null;
                case EntityState.New:
                    return scSoapApiOperationType.INSERT;
                case EntityState.Modified:
                    return scSoapApiOperationType.UPDATE;
                case EntityState.Deleted:
                    return scSoapApiOperationType.DELETE;
                default:
                    throw new NotSupportedException("Not supported EntityState: " + entity.State);
            }
        }

        /// <summary>
        /// One-to-one mapping of the three local attribute types to the service enum; any other
        /// value throws NotSupportedException.
        /// </summary>
        protected virtual scSoapApiProductClassAttributeType ConvertToProductClassAttributeType(ProductClassAttributeType type)
        {
            switch(type)
            {
                case ProductClassAttributeType.Text:
                    return scSoapApiProductClassAttributeType.TEXT;
                case ProductClassAttributeType.Select:
                    return scSoapApiProductClassAttributeType.SELECT;
                case ProductClassAttributeType.MultipleSelect:
                    return scSoapApiProductClassAttributeType.MULTIPLE_SELECT;
                default:
                    throw new NotSupportedException("Not supported ProductClassAttributeType: " + type);
            }
        }

        /// <summary>
        /// Maps None and Number to their service counterparts and throws NotSupportedException for
        /// any other validator.
        /// </summary>
        protected virtual scSoapApiProductClassAttributeValidator ConvertToProductClassAttributeValidator(ProductClassAttributeValidator validator)
        {
            switch(validator)
            {
                case ProductClassAttributeValidator.None:
                return scSoapApiProductClassAttributeValidator.NONE;
                case ProductClassAttributeValidator.Number:
                return scSoapApiProductClassAttributeValidator.NUMBER;
                default:
                    throw new NotSupportedException("Not supported ProductClassAttributeValidator: " + validator);
            }
        }

        /// <summary>
        /// Writes a dump of the object tree to the named file in a Logs folder relative to the
        /// process's current directory; File.CreateText overwrites an existing file and throws when
        /// that folder does not exist.
        /// </summary>
        protected virtual void LogObject(string fileName, object element)
        {
            // The using block disposes the writer, which flushes the dump and releases the file
            // even when ObjectDumper throws.
            using (StreamWriter sw = File.CreateText(@".\Logs\" + fileName))
            {
                ObjectDumper.Write(element, sw, 0);
            }
        }

        #endregion

        #region Manufacturer

        /// <summary>
        /// Lists every manufacturer of the catalog regardless of state, pairing its catalog Id with
        /// the value of its GetHashCode as the HashCode field.
        /// </summary>
        protected virtual scSoapApiManufacturerSyncInfo[] CreateManufacturersSyncInfo(Catalog catalog)
        {
            List<scSoapApiManufacturerSyncInfo> list = new List<scSoapApiManufacturerSyncInfo>();
            foreach (Manufacturer manufacturer in catalog.Manufacturers)
            {
                list.Add(new scSoapApiManufacturerSyncInfo()
                {
                    ManufacturerSyncId = manufacturer.Id,
                    HashCode = manufacturer.GetHashCode()
                });
            }
            return list.ToArray();
        }

        /// <summary>
        /// Each result names the entity by its sync id and its shop-side manufacturer id, which
        /// ApplySyncResponse&lt;T&gt; uses to reset state or delete the entry.
        /// </summary>
        protected virtual void ApplyManufacturersSyncResponse(Catalog catalog, scSoapApiManufacturerSyncInfoResult[] response)
        {
            if (response == null || response.Length == 0) return;
            foreach (scSoapApiManufacturerSyncInfoResult item in response)
            {
                ApplySyncResponse(catalog.Manufacturers, item.ManufacturerSyncId, item.ManufacturerId, item.Operation);
            }
        }
        
        /// <summary>
        /// Builds operations only from the NotSynchronized view, and leaves out entities for which
        /// CreateManufacturerModifyOperation returns null, so the array may be empty but is never
        /// null.
        /// </summary>
        protected virtual scSoapApiManufacturerOperation[] CreateManufacturersModifyOperations(Catalog catalog)
        {
            List<scSoapApiManufacturerOperation> list = new List<scSoapApiManufacturerOperation>();
            foreach (Manufacturer manufacturer in catalog.Manufacturers.NotSynchronized)
            {
                scSoapApiManufacturerOperation operation = CreateManufacturerModifyOperation(catalog, manufacturer);
                if (operation != null)
                {
                    list.Add(operation);
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Every operation carries the sync info and the shop id when one is known; a DELETE sends
        /// nothing more, while INSERT and UPDATE add the name, description and sort index.
        /// </summary>
        protected virtual scSoapApiManufacturerOperation CreateManufacturerModifyOperation(Catalog catalog, Manufacturer manufacturer)
        {
            scSoapApiOperationType? operationType = GetEntityOperationType(manufacturer);
            if (operationType == null)
                return null;

            // ObviZaId ?? 0 fills the required int, and the Specified flag controls whether
            // ManufacturerId is serialized. A manufacturer that was never inserted is therefore
            // sent without an Id rather than with 0.
            scSoapApiManufacturerOperation operation = new scSoapApiManufacturerOperation()
            {
                Manufacturer = new scSoapApiManufacturer()
                {
                    ManufacturerId = manufacturer.ObviZaId ?? 0,
                    ManufacturerIdSpecified = (manufacturer.ObviZaId != null),
                    ManufacturerSyncInfo = new scSoapApiManufacturerSyncInfo()
                    {
                        ManufacturerSyncId = manufacturer.Id,
                        HashCode = manufacturer.GetHashCode()
                    }
                },
                Operation = operationType.Value
            };

            // DELETE operations skip this block, so they carry identifiers only.
            if (operationType == scSoapApiOperationType.INSERT || operationType == scSoapApiOperationType.UPDATE)
            {
                operation.Manufacturer.ManufacturerName = ConvertToMultilanguageText(manufacturer.Name);
                operation.Manufacturer.ManufacturerDescription = ConvertToMultilanguageText(manufacturer.Description);

                // The assignment inside the condition stores whether a sort index exists in the
                // Specified flag and copies the value only in that case; without a value the flag
                // stays false and ManufacturerSort keeps its default.
                if (operation.Manufacturer.ManufacturerSortSpecified = (manufacturer.SortIndex != null))
                    operation.Manufacturer.ManufacturerSort = manufacturer.SortIndex.Value;
            }

            return operation;
        }

        /// <summary>
        /// Hands every result to ApplyModifyResponse&lt;T&gt; together with its status code and
        /// message, in the order the service returned them.
        /// </summary>
        protected virtual void ApplyManufacturersModifyResponse(Catalog catalog, scSoapApiManufacturerOperationResult[] response)
        {
            if (response == null || response.Length == 0) return;
            foreach (scSoapApiManufacturerOperationResult item in response)
            {
                ApplyModifyResponse(catalog.Manufacturers, item.ManufacturerSyncId, item.ManufacturerId, item.Operation, item.OperationStatusCode, item.OperationStatusMessage);
            }
        }

        #endregion
        
        #region Category

        /// <summary>
        /// Same as for manufacturers: every category regardless of state, keyed by catalog Id with
        /// its GetHashCode value.
        /// </summary>
        protected virtual scSoapApiCategorySyncInfo[] CreateCategoriesSyncInfo(Catalog catalog)
        {
            List<scSoapApiCategorySyncInfo> list = new List<scSoapApiCategorySyncInfo>();
            foreach (Category category in catalog.Categories)
            {
                list.Add(new scSoapApiCategorySyncInfo()
                {
                    CategorySyncId = category.Id,
                    HashCode = category.GetHashCode()
                });
            }
            return list.ToArray();
        }

        /// <summary>
        /// Null or empty result arrays are skipped, so a response that leaves out categories
        /// changes nothing here.
        /// </summary>
        protected virtual void ApplyCategoriesSyncResponse(Catalog catalog, scSoapApiCategorySyncInfoResult[] response)
        {
            if (response == null || response.Length == 0) return;
            foreach (scSoapApiCategorySyncInfoResult item in response)
            {
                ApplySyncResponse(catalog.Categories, item.CategorySyncId, item.CategoryId, item.Operation);
            }
        }

        /// <summary>
        /// Collects operations from the NotSynchronized view only; entities whose state maps to no
        /// operation are left out.
        /// </summary>
        protected virtual scSoapApiCategoryOperation[] CreateCategoriesModifyOperations(Catalog catalog)
        {
            List<scSoapApiCategoryOperation> list = new List<scSoapApiCategoryOperation>();
            foreach (Category category in catalog.Categories.NotSynchronized)
            {
                scSoapApiCategoryOperation operation = CreateCategoryModifyOperation(catalog, category);
                if (operation != null)
                {
                    list.Add(operation);
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Built like the manufacturer operation, plus a parent category key for INSERT and UPDATE.
        /// </summary>
        protected virtual scSoapApiCategoryOperation CreateCategoryModifyOperation(Catalog catalog, Category category)
        {
            scSoapApiOperationType? operationType = GetEntityOperationType(category);
            if (operationType == null)
                return null;

            scSoapApiCategoryOperation operation = new scSoapApiCategoryOperation()
            {
                Category = new scSoapApiCategory()
                {
                    CategoryId = category.ObviZaId ?? 0,
                    CategoryIdSpecified = (category.ObviZaId != null),
                    CategorySyncInfo = new scSoapApiCategorySyncInfo()
                    {
                        CategorySyncId = category.Id,
                        HashCode = category.GetHashCode()
                    }
                },
                Operation = operationType.Value
            };

            if (operationType == scSoapApiOperationType.INSERT || operationType == scSoapApiOperationType.UPDATE)
            {
                operation.Category.CategoryName = ConvertToMultilanguageText(category.Name);
                operation.Category.CategoryDescription = ConvertToMultilanguageText(category.Description);
                // The parent is referred to by the catalog's own ParentCategoryId value, and the
                // key object is created even when that value is empty, unlike the optional sort
                // index below.
                operation.Category.CategoryParentKey = new scSoapApiCategoryKey() { Item=category.ParentCategoryId };
                if (operation.Category.CategorySortSpecified = (category.SortIndex != null))
                    operation.Category.CategorySort = category.SortIndex.Value;
            }

            return operation;

        }

        /// <summary>
        /// Uses the category ids from each result to find and mark the local entity.
        /// </summary>
        protected virtual void ApplyCategoriesModifyResponse(Catalog catalog, scSoapApiCategoryOperationResult[] response)
        {
            if (response == null || response.Length == 0) return;
            foreach (scSoapApiCategoryOperationResult item in response)
            {
                ApplyModifyResponse(catalog.Categories, item.CategorySyncId, item.CategoryId, item.Operation, item.OperationStatusCode, item.OperationStatusMessage);
            }
        }

        #endregion

        #region Product

        /// <summary>
        /// Sync info for every product, paired with its GetHashCode value as with the other kinds.
        /// </summary>
        protected virtual scSoapApiProductSyncInfo[] CreateProductsSyncInfo(Catalog catalog)
        {
            List<scSoapApiProductSyncInfo> list = new List<scSoapApiProductSyncInfo>();
            foreach (Product product in catalog.Products)
            {
                list.Add(new scSoapApiProductSyncInfo()
                {
                    ProductSyncId = product.Id,
                    HashCode = product.GetHashCode()
                });
            }
            return list.ToArray();
        }

        /// <summary>
        /// Passes each product result's sync id, shop id and operation to the generic applier.
        /// </summary>
        protected virtual void ApplyProductsSyncResponse(Catalog catalog, scSoapApiProductSyncInfoResult[] response)
        {
            if (response == null || response.Length == 0) return;
            foreach (scSoapApiProductSyncInfoResult item in response)
            {
                ApplySyncResponse(catalog.Products, item.ProductSyncId, item.ProductId, item.Operation);
            }
        }

        /// <summary>
        /// Only products from the NotSynchronized view become operations; nulls from the
        /// single-item builder are dropped.
        /// </summary>
        protected virtual scSoapApiProductOperation[] CreateProductsModifyOperations(Catalog catalog)
        {
            List<scSoapApiProductOperation> list = new List<scSoapApiProductOperation>();
            foreach (Product product in catalog.Products.NotSynchronized)
            {
                scSoapApiProductOperation operation = CreateProductModifyOperation(catalog, product);
                if (operation != null)
                {
                    list.Add(operation);
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Product operations carry the most fields: references to category, manufacturer and
        /// product class plus code, name, optional numeric values and page metadata, all only for
        /// INSERT and UPDATE.
        /// </summary>
        protected virtual scSoapApiProductOperation CreateProductModifyOperation(Catalog catalog, Product product)
        {
            scSoapApiOperationType? operationType = GetEntityOperationType(product);
            if (operationType == null)
                return null;

            scSoapApiProductOperation operation = new scSoapApiProductOperation()
            {
                Product = new scSoapApiProduct()
                {
                    ProductId = product.ObviZaId ?? 0,
                    ProductIdSpecified = (product.ObviZaId != null),
                    ProductSyncInfo = new scSoapApiProductSyncInfo()
                    {
                        ProductSyncId = product.Id,
                        HashCode = product.GetHashCode()
                    }
                },
                Operation = operationType.Value
            };

            if (operationType == scSoapApiOperationType.INSERT || operationType == scSoapApiOperationType.UPDATE)
            {
                // The three keys are filled from the product's catalog-side reference values, not
                // from shop ids.
                operation.Product.CategoryKey = new scSoapApiCategoryKey() { Item = product.CategoryId };
                operation.Product.ManufacturerKey = new scSoapApiManufacturerKey() { Item = product.ManufacturerId };
                operation.Product.ProductClassKey = new scSoapApiProductClassKey() { Item = product.ProductClassId };
                operation.Product.ProductCode = product.Code;
                operation.Product.ProductName = ConvertToMultilanguageText(product.Name);

                // Price, weight, quantity, active flag and entry date each follow the same rule:
                // the Specified flag is true only when the nullable value exists, and only then is
                // the value copied.
                if (operation.Product.ProductPriceSpecified = (product.Price != null))
                    operation.Product.ProductPrice = product.Price.Value;

                if (operation.Product.ProductWeightSpecified = (product.Weight != null))
                    operation.Product.ProductWeight = product.Weight.Value;

                if (operation.Product.ProductQuantitySpecified = (product.Quantity != null))
                    operation.Product.ProductQuantity = product.Quantity.Value;

                if (operation.Product.ProductIsActiveSpecified = (product.IsActive != null))
                    operation.Product.ProductIsActive = product.IsActive.Value;

                // The local EntryDate is what the service receives as the product's creation
                // timestamp.
                if (operation.Product.ProductCreatedTimestampSpecified = (product.EntryDate != null))
                    operation.Product.ProductCreatedTimestamp = product.EntryDate.Value;

                // The three page metadata texts go through ConvertToMultilanguageText, so a null
                // source stays null in the request.
                operation.Product.ProductPageTitle = ConvertToMultilanguageText(product.PageTitle);
                operation.Product.ProductMetaKeywords = ConvertToMultilanguageText(product.MetaKeywords);
                operation.Product.ProductMetaDescription = ConvertToMultilanguageText(product.MetaDescription);
            }

            return operation;
        }

        /// <summary>
        /// Applies each product result through the shared generic method, which looks the product
        /// up by Id first and by ObviZaId second.
        /// </summary>
        protected virtual void ApplyProductsModifyResponse(Catalog catalog, scSoapApiProductOperationResult[] response)
        {
            if (response == null || response.Length == 0) return;
            foreach (scSoapApiProductOperationResult item in response)
            {
                ApplyModifyResponse(catalog.Products, item.ProductSyncId, item.ProductId, item.Operation, item.OperationStatusCode, item.OperationStatusMessage);
            }
        }

        #endregion

        #region ProductClass

        /// <summary>
        /// Every product class with its catalog Id and GetHashCode value, whatever its state.
        /// </summary>
        protected virtual scSoapApiProductClassSyncInfo[] CreateProductClassesSyncInfo(Catalog catalog)
        {
            List<scSoapApiProductClassSyncInfo> list = new List<scSoapApiProductClassSyncInfo>();
            foreach (ProductClass productClass in catalog.ProductClasses)
            {
                list.Add(new scSoapApiProductClassSyncInfo()
                {
                    ProductClassSyncId = productClass.Id,
                    HashCode = productClass.GetHashCode()
                });
            }
            return list.ToArray();
        }

        /// <summary>
        /// Applies each product class result through ApplySyncResponse&lt;T&gt;, which logs and
        /// skips entries it cannot apply.
        /// </summary>
        protected virtual void ApplyProductClassesSyncResponse(Catalog catalog, scSoapApiProductClassSyncInfoResult[] response)
        {
            if (response == null || response.Length == 0) return;
            foreach (scSoapApiProductClassSyncInfoResult item in response)
            {
                ApplySyncResponse(catalog.ProductClasses, item.ProductClassSyncId, item.ProductClassId, item.Operation);
            }
        }

        /// <summary>
        /// Only NotSynchronized product classes are turned into operations.
        /// </summary>
        protected virtual scSoapApiProductClassOperation[] CreateProductClassesModifyOperations(Catalog catalog)
        {
            List<scSoapApiProductClassOperation> list = new List<scSoapApiProductClassOperation>();
            foreach (ProductClass productClass in catalog.ProductClasses.NotSynchronized)
            {
                scSoapApiProductClassOperation operation = CreateProductClassModifyOperation(catalog, productClass);
                if (operation != null)
                {
                    list.Add(operation);
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Same shape as the manufacturer operation: ids and sync info always, name and optional
        /// sort index only for INSERT and UPDATE.
        /// </summary>
        protected virtual scSoapApiProductClassOperation CreateProductClassModifyOperation(Catalog catalog, ProductClass productClass)
        {
            scSoapApiOperationType? operationType = GetEntityOperationType(productClass);
            if (operationType == null)
                return null;

            scSoapApiProductClassOperation operation = new scSoapApiProductClassOperation()
            {
                ProductClass = new scSoapApiProductClass()
                {
                    ProductClassId = productClass.ObviZaId ?? 0,
                    ProductClassIdSpecified = (productClass.ObviZaId != null),
                    ProductClassSyncInfo = new scSoapApiProductClassSyncInfo()
                    {
                        ProductClassSyncId = productClass.Id,
                        HashCode = productClass.GetHashCode()
                    }
                },
                Operation = operationType.Value
            };

            if (operationType == scSoapApiOperationType.INSERT || operationType == scSoapApiOperationType.UPDATE)
            {
                // The product class sends only its name and sort index; it has no description
                // field here.
                operation.ProductClass.ProductClassName = ConvertToMultilanguageText(productClass.Name);

                if (operation.ProductClass.ProductClassSortSpecified = (productClass.SortIndex != null))
                    operation.ProductClass.ProductClassSort = productClass.SortIndex.Value;
            }
            
            return operation;
        }

        /// <summary>
        /// Marks the product classes named in the modify results.
        /// </summary>
        protected virtual void ApplyProductClassesModifyResponse(Catalog catalog, scSoapApiProductClassOperationResult[] response)
        {
            if (response == null || response.Length == 0) return;
            foreach (scSoapApiProductClassOperationResult item in response)
            {
                ApplyModifyResponse(catalog.ProductClasses, item.ProductClassSyncId, item.ProductClassId, item.Operation, item.OperationStatusCode, item.OperationStatusMessage);
            }
        }

        #endregion

        #region ProductClassAttribute

        /// <summary>
        /// Every product class attribute, with catalog Id and GetHashCode value.
        /// </summary>
        protected virtual scSoapApiProductClassAttributeSyncInfo[] CreateProductClassAttributesSyncInfo(Catalog catalog)
        {
            List<scSoapApiProductClassAttributeSyncInfo> list = new List<scSoapApiProductClassAttributeSyncInfo>();
            foreach (ProductClassAttribute productClassAttribute in catalog.ProductClassAttributes)
            {
                list.Add(new scSoapApiProductClassAttributeSyncInfo()
                {
                    ProductClassAttributeSyncId = productClassAttribute.Id,
                    HashCode = productClassAttribute.GetHashCode()
                });
            }
            return list.ToArray();
        }

        /// <summary>
        /// Applies sync results for product class attributes to the catalog's
        /// ProductClassAttributes list.
        /// </summary>
        protected virtual void ApplyProductClassAttributesSyncResponse(Catalog catalog, scSoapApiProductClassAttributeSyncInfoResult[] response)
        {
            if (response == null || response.Length == 0) return;
            foreach (scSoapApiProductClassAttributeSyncInfoResult item in response)
            {
                ApplySyncResponse(catalog.ProductClassAttributes, item.ProductClassAttributeSyncId, item.ProductClassAttributeId, item.Operation);
            }
        }

        /// <summary>
        /// Builds operations from the NotSynchronized attributes only.
        /// </summary>
        protected virtual scSoapApiProductClassAttributeOperation[] CreateProductClassAttributesModifyOperations(Catalog catalog)
        {
            List<scSoapApiProductClassAttributeOperation> list = new List<scSoapApiProductClassAttributeOperation>();
            foreach (ProductClassAttribute productClassAttribute in catalog.ProductClassAttributes.NotSynchronized)
            {
                scSoapApiProductClassAttributeOperation operation = CreateProductClassAttributeModifyOperation(catalog, productClassAttribute);
                if (operation != null)
                {
                    list.Add(operation);
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Adds the owning product class key, name, type, sort index and validator for INSERT and
        /// UPDATE; type and validator go through the converters, which throw on values they do not
        /// map.
        /// </summary>
        protected virtual scSoapApiProductClassAttributeOperation CreateProductClassAttributeModifyOperation(Catalog catalog, ProductClassAttribute productClassAttribute)
        {
            scSoapApiOperationType? operationType = GetEntityOperationType(productClassAttribute);
            if (operationType == null)
                return null;

            scSoapApiProductClassAttributeOperation operation = new scSoapApiProductClassAttributeOperation()
            {
                ProductClassAttribute = new scSoapApiProductClassAttribute()
                {
                    ProductClassAttributeId = productClassAttribute.ObviZaId ?? 0,
                    ProductClassAttributeIdSpecified = (productClassAttribute.ObviZaId != null),
                    ProductClassAttributeSyncInfo = new scSoapApiProductClassAttributeSyncInfo()
                    {
                        ProductClassAttributeSyncId = productClassAttribute.Id,
                        HashCode = productClassAttribute.GetHashCode()
                    }
                },
                Operation = operationType.Value
            };

            if (operationType == scSoapApiOperationType.INSERT || operationType == scSoapApiOperationType.UPDATE)
            {
                // The owning class is referred to by its catalog-side ProductClassId.
                operation.ProductClassAttribute.ProductClassKey = new scSoapApiProductClassKey() { Item = productClassAttribute.ProductClassId };
                operation.ProductClassAttribute.ProductClassAttributeName = ConvertToMultilanguageText(productClassAttribute.Name);

                // The converter runs only when a type is set, so a missing type leaves the
                // Specified flag false instead of throwing.
                if (operation.ProductClassAttribute.ProductClassAttributeTypeSpecified = (productClassAttribute.Type != null))
                    operation.ProductClassAttribute.ProductClassAttributeType = ConvertToProductClassAttributeType(productClassAttribute.Type.Value);
                
                if (operation.ProductClassAttribute.ProductClassAttributeSortSpecified = (productClassAttribute.SortIndex != null))
                    operation.ProductClassAttribute.ProductClassAttributeSort = productClassAttribute.SortIndex.Value;

                // Same rule for the validator: no value means no conversion and an unset Specified
                // flag.
                if (operation.ProductClassAttribute.ProductClassAttributeValidatorSpecified = (productClassAttribute.Validator != null))
                    operation.ProductClassAttribute.ProductClassAttributeValidator = ConvertToProductClassAttributeValidator(productClassAttribute.Validator.Value);
            }

            return operation;

        }

        /// <summary>
        /// Marks product class attributes according to their modify results.
        /// </summary>
        protected virtual void ApplyProductClassAttributesModifyResponse(Catalog catalog, scSoapApiProductClassAttributeOperationResult[] response)
        {
            if (response == null || response.Length == 0) return;
            foreach (scSoapApiProductClassAttributeOperationResult item in response)
            {
                ApplyModifyResponse(catalog.ProductClassAttributes, item.ProductClassAttributeSyncId, item.ProductClassAttributeId, item.Operation, item.OperationStatusCode, item.OperationStatusMessage);
            }
        }

        #endregion

        #region ProductClassAttributeValue

        /// <summary>
        /// Every attribute value choice defined for a product class attribute, with catalog Id and
        /// GetHashCode value.
        /// </summary>
        protected virtual scSoapApiProductClassAttributeValueSyncInfo[] CreateProductClassAttributeValuesSyncInfo(Catalog catalog)
        {
            List<scSoapApiProductClassAttributeValueSyncInfo> list = new List<scSoapApiProductClassAttributeValueSyncInfo>();
            foreach (ProductClassAttributeValue productClassAttributeValue in catalog.ProductClassAttributeValues)
            {
                list.Add(new scSoapApiProductClassAttributeValueSyncInfo()
                {
                    ProductClassAttributeValueSyncId = productClassAttributeValue.Id,
                    HashCode = productClassAttributeValue.GetHashCode()
                });
            }
            return list.ToArray();
        }

        /// <summary>
        /// Applies sync results to the catalog's ProductClassAttributeValues list.
        /// </summary>
        protected virtual void ApplyProductClassAttributeValuesSyncResponse(Catalog catalog, scSoapApiProductClassAttributeValueSyncInfoResult[] response)
        {
            if (response == null || response.Length == 0) return;
            foreach (scSoapApiProductClassAttributeValueSyncInfoResult item in response)
            {
                ApplySyncResponse(catalog.ProductClassAttributeValues, item.ProductClassAttributeValueSyncId, item.ProductClassAttributeValueId, item.Operation);
            }
        }

        /// <summary>
        /// Operations for NotSynchronized attribute value choices only.
        /// </summary>
        protected virtual scSoapApiProductClassAttributeValueOperation[] CreateProductClassAttributeValuesModifyOperations(Catalog catalog)
        {
            List<scSoapApiProductClassAttributeValueOperation> list = new List<scSoapApiProductClassAttributeValueOperation>();
            foreach (ProductClassAttributeValue productClassAttributeValue in catalog.ProductClassAttributeValues.NotSynchronized)
            {
                scSoapApiProductClassAttributeValueOperation operation = CreateProductClassAttributeValueModifyOperation(catalog, productClassAttributeValue);
                if (operation != null)
                {
                    list.Add(operation);
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Adds the owning attribute key, the display text and the optional sort index for INSERT
        /// and UPDATE.
        /// </summary>
        protected virtual scSoapApiProductClassAttributeValueOperation CreateProductClassAttributeValueModifyOperation(Catalog catalog, ProductClassAttributeValue productClassAttributeValue)
        {
            scSoapApiOperationType? operationType = GetEntityOperationType(productClassAttributeValue);
            if (operationType == null)
                return null;

            scSoapApiProductClassAttributeValueOperation operation = new scSoapApiProductClassAttributeValueOperation()
            {
                ProductClassAttributeValue = new scSoapApiProductClassAttributeValue()
                {
                    ProductClassAttributeValueId = productClassAttributeValue.ObviZaId ?? 0,
                    ProductClassAttributeValueIdSpecified = (productClassAttributeValue.ObviZaId != null),
                    ProductClassAttributeValueSyncInfo = new scSoapApiProductClassAttributeValueSyncInfo()
                    {
                        ProductClassAttributeValueSyncId = productClassAttributeValue.Id,
                        HashCode = productClassAttributeValue.GetHashCode()
                    }
                },
                Operation = operationType.Value
            };

            if (operationType == scSoapApiOperationType.INSERT || operationType == scSoapApiOperationType.UPDATE)
            {
                // The value choice is tied to its attribute through the catalog-side
                // ProductClassAttributeId.
                operation.ProductClassAttributeValue.ProductClassAttributeKey = new scSoapApiProductClassAttributeKey() { Item = productClassAttributeValue.ProductClassAttributeId };
                // The service field for the text is filled from the local DisplayText.
                operation.ProductClassAttributeValue.ProductClassAttributeValueML = ConvertToMultilanguageText(productClassAttributeValue.DisplayText);

                if (operation.ProductClassAttributeValue.ProductClassAttributeValueSortSpecified = (productClassAttributeValue.SortIndex != null))
                    operation.ProductClassAttributeValue.ProductClassAttributeValueSort = productClassAttributeValue.SortIndex.Value;
            }

            return operation;
        }

        /// <summary>
        /// Marks attribute value choices according to their modify results.
        /// </summary>
        protected virtual void ApplyProductClassAttributeValuesModifyResponse(Catalog catalog, scSoapApiProductClassAttributeValueOperationResult[] response)
        {
            if (response == null || response.Length == 0) return;
            foreach (scSoapApiProductClassAttributeValueOperationResult item in response)
            {
                ApplyModifyResponse(catalog.ProductClassAttributeValues, item.ProductClassAttributeValueSyncId, item.ProductClassAttributeValueId, item.Operation, item.OperationStatusCode, item.OperationStatusMessage);
            }
        }

        #endregion

        #region ProductAttributeValue

        /// <summary>
        /// Sync info for each product attribute value in the catalog's ProductsAttributesValues
        /// list, whatever its state.
        /// </summary>
        protected virtual scSoapApiProductAttributeValueSyncInfo[] CreateProductAttributeValuesSyncInfo(Catalog catalog)
        {
            List<scSoapApiProductAttributeValueSyncInfo> list = new List<scSoapApiProductAttributeValueSyncInfo>();
            foreach (ProductAttributeValue productAttributeValue in catalog.ProductsAttributesValues)
            {
                list.Add(new scSoapApiProductAttributeValueSyncInfo()
                {
                    ProductAttributeValueSyncId = productAttributeValue.Id,
                    HashCode = productAttributeValue.GetHashCode()
                });
            }
            return list.ToArray();
        }

        /// <summary>
        /// Applies sync results for product attribute values through the generic method.
        /// </summary>
        protected virtual void ApplyProductAttributeValuesSyncResponse(Catalog catalog, scSoapApiProductAttributeValueSyncInfoResult[] response)
        {
            if (response == null || response.Length == 0) return;
            foreach (scSoapApiProductAttributeValueSyncInfoResult item in response)
            {
                ApplySyncResponse(catalog.ProductsAttributesValues, item.ProductAttributeValueSyncId, item.ProductAttributeValueId, item.Operation);
            }
        }

        /// <summary>
        /// Only NotSynchronized product attribute values become operations.
        /// </summary>
        protected virtual scSoapApiProductAttributeValueOperation[] CreateProductAttributeValuesModifyOperations(Catalog catalog)
        {
            List<scSoapApiProductAttributeValueOperation> list = new List<scSoapApiProductAttributeValueOperation>();
            foreach (ProductAttributeValue productAttributeValue in catalog.ProductsAttributesValues.NotSynchronized)
            {
                scSoapApiProductAttributeValueOperation operation = CreateProductAttributeValueModifyOperation(catalog, productAttributeValue);
                if (operation != null)
                {
                    list.Add(operation);
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Besides the product and attribute keys, the value itself is encoded according to the
        /// type of the class attribute it belongs to, which is looked up in the catalog.
        /// </summary>
        protected virtual scSoapApiProductAttributeValueOperation CreateProductAttributeValueModifyOperation(Catalog catalog, ProductAttributeValue productAttributeValue)
        {
            scSoapApiOperationType? operationType = GetEntityOperationType(productAttributeValue);
            if (operationType == null)
                return null;

            scSoapApiProductAttributeValueOperation operation = new scSoapApiProductAttributeValueOperation()
            {
                ProductAttributeValue = new scSoapApiProductAttributeValue()
                {
                    ProductAttributeValueId = productAttributeValue.ObviZaId ?? 0,
                    ProductAttributeValueIdSpecified = (productAttributeValue.ObviZaId != null),
                    ProductAttributeValueSyncInfo = new scSoapApiProductAttributeValueSyncInfo()
                    {
                        ProductAttributeValueSyncId = productAttributeValue.Id,
                        HashCode = productAttributeValue.GetHashCode()
                    }
                },
                Operation = operationType.Value
            };

            if (operationType == scSoapApiOperationType.INSERT || operationType == scSoapApiOperationType.UPDATE)
            {
                // Both references use catalog-side ids: the product's ProductId and the
                // attribute's ProductClassAttributeId.
                operation.ProductAttributeValue.ProductKey = new scSoapApiProductKey() { Item = productAttributeValue.ProductId };
                operation.ProductAttributeValue.ProductClassAttributeKey = new scSoapApiProductClassAttributeKey() { Item = productAttributeValue.ProductClassAttributeId };

                // The value is carried in a choice object whose two arrays are filled below; each
                // entry in Items has an entry at the same index in ItemsElementName that names the
                // XML element it is written as.
                scSoapApiProductAttributeValue entity = operation.ProductAttributeValue;
                scSoapApiProductAttributeValueChoice choice = new scSoapApiProductAttributeValueChoice();
                entity.ProductAttributeValue = choice;

                List<object> productAttributeValueValues = new List<object>();
                List<ItemsChoiceType> productAttributeValueItemTypes = new List<ItemsChoiceType>();

                // The class attribute is found by comparing its Id with the value's
                // ProductClassAttributeId; its type decides which encoding follows.
                var classAttribute = (from e in catalog.ProductClassAttributes where e.Id == productAttributeValue.ProductClassAttributeId select e).FirstOrDefault();
                // A type outside the three cases adds nothing, so both arrays end up empty.
                switch (classAttribute.Type.Value)
                {
                    // Text sends one element holding the raw Value string.
                    case ProductClassAttributeType.Text:
                        productAttributeValueValues.Add(productAttributeValue.Value);
                        productAttributeValueItemTypes.Add(ItemsChoiceType.ProductAttributeValueText);
                        break;
                    // Select sends one key naming the chosen value through ValueId.
                    case ProductClassAttributeType.Select:
                        productAttributeValueValues.Add(new scSoapApiProductClassAttributeValueKey() { Item = productAttributeValue.ValueId });
                        productAttributeValueItemTypes.Add(ItemsChoiceType.ProductClassAttributeValueKey);
                        break;
                    // MultipleSelect sends one key per entry of MultiValues, each tagged as a
                    // multi-value key; for example two entries give two keys and two
                    // ProductClassAttributeMultiValueKey tags, and no entries give empty arrays.
                    case ProductClassAttributeType.MultipleSelect:
                        foreach(string value in productAttributeValue.MultiValues)
                        {
                            productAttributeValueValues.Add(new scSoapApiProductClassAttributeValueKey() { Item = value });
                            productAttributeValueItemTypes.Add(ItemsChoiceType.ProductClassAttributeMultiValueKey);
                        }
                        break;
                }

                // Both arrays are built in the same loop, so they always have the same length and
                // order, which the serializer needs to pair each item with its element name.
                choice.Items = productAttributeValueValues.ToArray();
                choice.ItemsElementName = productAttributeValueItemTypes.ToArray();
                operation.ProductAttributeValue = entity;
            }

            return operation;
        }

        /// <summary>
        /// Marks product attribute values according to their modify results, the last kind handled
        /// in each response.
        /// </summary>
        protected virtual void ApplyProductAttributeValuesModifyResponse(Catalog catalog, scSoapApiProductAttributeValueOperationResult[] response)
        {
            if (response == null || response.Length == 0) return;
            foreach (scSoapApiProductAttributeValueOperationResult item in response)
            {
                ApplyModifyResponse(catalog.ProductsAttributesValues, item.ProductAttributeValueSyncId, item.ProductAttributeValueId, item.Operation, item.OperationStatusCode, item.OperationStatusMessage);
            }
        }

        #endregion
    }
}
