/*
 * Fetches replication batches from the back office, one table per method. Each method packs its
 * arguments into an anonymous object and hands it with an operation name to PostData. PostData
 * serializes the object to JSON, posts it to ServerUrl/operation and deserializes the answer into
 * the method's response type. The class keeps no state of its own. Paging is left to the caller,
 * who feeds each answer's LastKey and MaxKey into the next call. Only system settings skip the
 * paging arguments, and the barcode mask, mask segment and item unit-of-measure calls add a
 * terminal id.
 */
using MelriVik.Omni.Domain.DataModel.Base.Replication;
using MelriVik.Omni.Domain.DataModel.Pos.Replication;
using MelriVik.Omni.Infrastructure.Data.Omniservice.Base;

namespace MelriVik.Omni.Infrastructure.Data.Omniservice.Pos.Replication
{
    /// <summary>
    /// Replication operations: each returns one batch of a table after lastKey, with LastKey,
    /// MaxKey and RecordsRemaining for the next call. The operation is named after the method.
    /// </summary>
    public class ReplicationRepository : BaseRepository
    {
        /// <summary>
        /// The anonymous object's property names become the JSON keys, for example appId, storeId,
        /// batchSize, lastKey. A call with batchSize 100 over 250 records would, by the batch
        /// contract, take three calls: 100, 100 and 50 records, with RecordsRemaining 150, 50 and
        /// 0.
        /// </summary>
        public ReplStoreResponse ReplicateStores(string appId, string appType, string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            // A null maxKey or lastKey is still sent, as a JSON null, because the shared
            // serializer settings keep null values.
            return PostData<ReplStoreResponse>(new { appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey }, "ReplicateStores");
        }

        public ReplCurrencyResponse ReplicateCurrency(string appId, string appType, string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            // Renaming a parameter here renames the JSON key the server receives, since the key
            // comes from the anonymous property name.
            return PostData<ReplCurrencyResponse>(new { appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey }, "ReplicateCurrency");
        }

        public ReplCurrencyExchRateResponse ReplicateCurrencyExchRate(string appId, string appType, string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            // Exchange rates are a separate operation from currencies. Nothing in this class
            // orders the two calls.
            return PostData<ReplCurrencyExchRateResponse>(new { appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey }, "ReplicateCurrencyExchRate");
        }

        public ReplStoreTenderTypeCurrencyResponse ReplicateStoreTenderTypeCurrency(string appId, string appType, string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            // The answer is parsed with the shared settings, whose StringEnumConverter lets enum
            // fields arrive as names.
            return PostData<ReplStoreTenderTypeCurrencyResponse>(new { appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey }, "ReplicateStoreTenderTypeCurrency");
        }

        public ReplDiscountResponse ReplicateDiscounts(string appId, string appType, string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            // A non-success answer raises LSOmniException with the server's StatusCode. If that
            // code is unknown, the exception uses ErrorMessageToUser.
            return PostData<ReplDiscountResponse>(new { appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey }, "ReplicateDiscounts");
        }

        public ReplItemCategoryResponse ReplicateItemCategories(string appId, string appType, string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            // No answer within timeoutSeconds raises LSOmniException with Service_Unreachable.
            // This class never changes the field, so each batch has 60 seconds.
            return PostData<ReplItemCategoryResponse>(new { appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey }, "ReplicateItemCategories");
        }

        public ReplProductGroupResponse ReplicateProductGroups(string appId, string appType, string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            return PostData<ReplProductGroupResponse>(new { appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey }, "ReplicateProductGroups");
        }

        public ReplStaffResponse ReplicateStaff(string appId, string appType, string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            // batchSize is sent as a JSON number and fullReplication as true or false. The server
            // gets both unchanged.
            return PostData<ReplStaffResponse>(new { appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey }, "ReplicateStaff");
        }

        public ReplStoreTenderTypeResponse ReplicateStoreTenderTypes(string appId, string appType, string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            return PostData<ReplStoreTenderTypeResponse>(new { appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey }, "ReplicateStoreTenderTypes");
        }

        public ReplTaxSetupResponse ReplicateTaxSetup(string appId, string appType, string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            // Like the others, this call opens no connection of its own; it goes through the
            // single shared HttpClient in BaseRepository.
            return PostData<ReplTaxSetupResponse>(new { appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey }, "ReplicateTaxSetup");
        }

        public ReplUnitOfMeasureResponse ReplicateUnitOfMeasure(string appId, string appType, string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            return PostData<ReplUnitOfMeasureResponse>(new { appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey }, "ReplicateUnitOfMeasure");
        }

        public ReplPluResponse ReplicatePlu(string appId, string appType, string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            // An empty ServerUrl setting gives a relative URI, which the send rejects. That
            // surfaces here as Service_Unreachable.
            return PostData<ReplPluResponse>(new { appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey }, "ReplicatePlu");
        }

        public ReplExtendedVariantValuesResponse ReplicateExtendedVariantValues(string appId, string appType, string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            return PostData<ReplExtendedVariantValuesResponse>(new { appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey }, "ReplicateExtendedVariantValues");
        }

        public ReplItemVariantRegistrationResponse ReplicateItemVariantRegistration(string appId, string appType, string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            return PostData<ReplItemVariantRegistrationResponse>(new { appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey }, "ReplicateItemVariantRegistration");
        }

        public ReplBarcodeResponse ReplicateBarcodes(string appId, string appType, string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            return PostData<ReplBarcodeResponse>(new { appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey }, "ReplicateBarcodes");
        }

        /// <summary>
        /// Unlike most calls, this one adds a terminalId key to the body.
        /// </summary>
        public ReplBarcodeMaskResponse ReplInvBarcodeMasks(string appId, string appType, string storeId, string terminalId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            return PostData<ReplBarcodeMaskResponse>(new { appId, appType, storeId, terminalId, batchSize, fullReplication, lastKey, maxKey }, "ReplInvBarcodeMasks");
        }

        /// <summary>
        /// Mask segments are paged separately from the masks above, with their own lastKey and
        /// maxKey.
        /// </summary>
        public ReplBarcodeMaskSegmentResponse ReplInvBarcodeMaskSegments(string appId, string appType, string storeId, string terminalId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            return PostData<ReplBarcodeMaskSegmentResponse>(new { appId, appType, storeId, terminalId, batchSize, fullReplication, lastKey, maxKey }, "ReplInvBarcodeMaskSegments");
        }

        public ReplItemResponse ReplicateItems(string appId, string appType, string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            return PostData<ReplItemResponse>(new { appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey }, "ReplicateItems");
        }

        /// <summary>
        /// Item units of measure take a terminalId too, while the plain unit-of-measure call does
        /// not.
        /// </summary>
        public ReplItemUnitOfMeasureResponse ReplicateItemUnitOfMeasures(string appId, string appType, string storeId, string terminalId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            return PostData<ReplItemUnitOfMeasureResponse>(new { appId, appType, storeId, terminalId, batchSize, fullReplication, lastKey, maxKey }, "ReplicateItemUnitOfMeasures");
        }

        public ReplPriceResponse ReplicatePrice(string appId, string appType, string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            return PostData<ReplPriceResponse>(new { appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey }, "ReplicatePrice");
        }

        /// <summary>
        /// System settings come whole, with no key.
        /// </summary>
        public ReplSystemSettingsResponse ReplicateSystemSettings()
        {
            // The empty anonymous object serializes to {}, so the body carries no keys at all.
            return PostData<ReplSystemSettingsResponse>(new { }, "ReplicateSystemSettings");
        }

        /// <summary>
        /// Terminals are paged like the other tables, by store.
        /// </summary>
        public ReplTerminalResponse ReplicateTerminals(string appId, string appType, string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            return PostData<ReplTerminalResponse>(new { appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey }, "ReplicateTerminals");
        }

        public ReplStaffPermissionResponse ReplicateStaffPermission(string appId, string appType, string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            return PostData<ReplStaffPermissionResponse>(new { appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey }, "ReplicateStaffPermission");
        }

        /// <summary>
        /// The hierarchy, its nodes and its leaves are three separate operations, each paged by its
        /// own key.
        /// </summary>
        public ReplHierarchyResponse ReplicateHierarchy(string appId, string appType, string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            return PostData<ReplHierarchyResponse>(new { appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey }, "ReplicateHierarchy");
        }

        public ReplHierarchyNodeResponse ReplicateHierarchyNode(string appId, string appType, string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            return PostData<ReplHierarchyNodeResponse>(new { appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey }, "ReplicateHierarchyNode");
        }

        public ReplHierarchyLeafResponse ReplicateHierarchyLeaf(string appId, string appType, string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            return PostData<ReplHierarchyLeafResponse>(new { appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey }, "ReplicateHierarchyLeaf");
        }

        public ReplStaffStoreLinkResponse ReplicateStaffStoreLink(string appId, string appType, string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            // The staff-store links come from their own operation, separate from staff and staff
            // permissions.
            return PostData<ReplStaffStoreLinkResponse>(new { appId, appType, storeId, batchSize, fullReplication, lastKey, maxKey }, "ReplicateStaffStoreLink");
        }
    }
}
