/*
 * Runs the POS table replications one fixed sequence at a time for a single app, store and
 * full-or-incremental choice, reporting progress through an optional callback. ReplicateAll
 * creates a new replicator object for each table and calls its Replicate with the shared arguments
 * and the constant appType. Before most steps it passes the matching ReplicationTable value
 * through DoCallback. Main itself keeps no state between steps.
 */
using System;

namespace Infrastructure.Replication.Pos
{
    public class Main
    {
        /// <summary>
        /// This is the appType argument for every Replicate call that takes one;
        /// SystemSettingsReplication.Replicate takes no arguments and does not receive it.
        /// </summary>
        private const string appType = "MPOS";

        /// <summary>
        /// Values are implicit from Currency at 0 through TaxSetup at 8, and UnitOfMeasure is
        /// pinned to 10. No member has the value 9, Plu is 11, and the count continues up to
        /// StaffPermission at 35. Inserting a member in the middle shifts every value after it.
        /// </summary>
        public enum ReplicationTable
        {
            Currency,
            Customer,
            Discount,
            ItemCategory,
            ProductGroup,
            Staff,
            Store,
            StoreTenderType,
            TaxSetup,
            UnitOfMeasure = 10,
            Plu,
            ExtendedVariantValue,
            ItemVariantRegistration,
            Barcode,
            Item,
            Price,
            SystemSettings,
            Terminal,
            HospAction,
            HospDiningTblMainStatus,
            HospStatusActionSet,
            HospStatusActionSetline,
            HospStatusColorSet,
            HospStatusColorSetline,
            HospType,
            RestaurantMenuType,
            StaffStoreLink,
            CurrencyExchRate,
            StoreTenderTypeCurrency,
            HospStandardText,
            ItemUom,
            Hierarchy,
            HierarchyNode,
            HierarchyLeaf,
            StaffPermission
        };

        public Main(string securityToken)
        {
        }

        /// <summary>
        /// Tables run one after another on the calling thread. An exception that escapes one
        /// replication stops all the later ones.
        /// </summary>
        public void ReplicateAll(string appId, string storeId, string terminalId, bool fullReplication, int batchSize, Action<ReplicationTable> statusCallback = null)
        {
            // The callback fires before a table starts, so the value received names the table
            // about to run. Store, value 6, is reported first, so reports follow this method's
            // order, not the enum's numeric order.
            DoCallback(statusCallback, ReplicationTable.Store);

            // Store
            var store = new StoreReplication();
            // Every step gets the same appId, storeId, fullReplication and batchSize, so one flag
            // makes every table full or every table incremental.
            store.Replicate(appId, appType, storeId, fullReplication, batchSize);

            DoCallback(statusCallback, ReplicationTable.Currency);
            
            //Currency
            var currency = new CurrencyReplication();
            currency.Replicate(appId, appType, storeId, fullReplication, batchSize);

            DoCallback(statusCallback, ReplicationTable.CurrencyExchRate);

            //CurrencyExchRate
            var currencyexch = new CurrencyExchRateReplication();
            currencyexch.Replicate(appId, appType, storeId, fullReplication, batchSize);

            DoCallback(statusCallback, ReplicationTable.StoreTenderTypeCurrency);

            //StoreTenderTypeCurrency
            var storetendertypecurr = new StoreTenderTypeCurrencyReplication();
            storetendertypecurr.Replicate(appId, appType, storeId, fullReplication, batchSize);

            DoCallback(statusCallback, ReplicationTable.Discount);

            //Discount
            var discount = new DiscountReplication();
            discount.Replicate(appId, appType, storeId, fullReplication, batchSize);

            DoCallback(statusCallback, ReplicationTable.ItemCategory);

            //ItemCategory
            var itemCategory = new ItemCategoryReplication();
            // ItemCategoryReplication, like the other batch replicators shown, stops after 200
            // batches. With a small batchSize such as 10, a single run stores at most 2,000
            // categories.
            itemCategory.Replicate(appId, appType, storeId, fullReplication, batchSize);

            DoCallback(statusCallback, ReplicationTable.ProductGroup);
            //ProductGroup
            var productGroup = new ProductGroupReplication();
            productGroup.Replicate(appId, appType, storeId, fullReplication, batchSize);

            DoCallback(statusCallback, ReplicationTable.Staff);

            //Staff
            var staff = new StaffReplication();
            staff.Replicate(appId, appType, storeId, fullReplication, batchSize);

            DoCallback(statusCallback, ReplicationTable.StoreTenderType);

            //StoreTenderType
            var storeTenderType = new StoreTenderTypeReplication();
            storeTenderType.Replicate(appId, appType, storeId, fullReplication, batchSize);

            DoCallback(statusCallback, ReplicationTable.TaxSetup);

            //TaxSetup
            var taxSetup = new TaxSetupReplication();
            taxSetup.Replicate(appId, appType, storeId, fullReplication, batchSize);

            DoCallback(statusCallback, ReplicationTable.UnitOfMeasure);

            //UnitOfMeasure
            var uom = new UnitOfMeasureReplication();
            uom.Replicate(appId, appType, storeId, fullReplication, batchSize);
            
            DoCallback(statusCallback, ReplicationTable.Plu);

            //Plu
            var plu = new PluReplication();
            plu.Replicate(appId, appType, storeId, fullReplication, batchSize);

            DoCallback(statusCallback, ReplicationTable.ExtendedVariantValue);

            //ExtendedVariantValue
            var extendedVariantValue = new ExtendedVariantValueReplication();
            extendedVariantValue.Replicate(appId, appType, storeId, fullReplication, batchSize);

            DoCallback(statusCallback, ReplicationTable.ItemVariantRegistration);
                      
            //ItemVariantRegistration
            var itemVarReg = new ItemVariantRegistrationReplication();
            itemVarReg.Replicate(appId, appType, storeId, fullReplication, batchSize);

            DoCallback(statusCallback, ReplicationTable.Barcode);
            
            //Barcode
            var barcode = new BarcodeReplication();
            barcode.Replicate(appId, appType, storeId, fullReplication, batchSize);

            //BarcodeMask
            var barcodemask = new BarcodeMaskReplication();
            // BarcodeMask and BarcodeMaskSegment have no callback of their own, so a listener
            // still sees Barcode as the current table until Item is reported. Both take terminalId
            // as an extra argument.
            barcodemask.Replicate(appId, appType, storeId, terminalId, fullReplication, batchSize);

            //BarcodeMaskSegment
            var barcodemasksegment = new BarcodeMaskSegmentReplication();
            barcodemasksegment.Replicate(appId, appType, storeId, terminalId, fullReplication, batchSize);

            DoCallback(statusCallback, ReplicationTable.Item);

            //Item
            var item = new ItemReplication();
            // With fullReplication true, ItemReplication clears local items only after its first
            // batch arrives, so a failed first fetch here throws and leaves earlier tables
            // replicated and later ones untouched.
            item.Replicate(appId, appType, storeId, fullReplication, batchSize);

            DoCallback(statusCallback, ReplicationTable.ItemUom);

            //ItemUOM
            var itemUOM = new ItemUOMReplication();
            // ItemUOM is the third step here that receives terminalId, which ItemUOMReplication
            // forwards with each request.
            itemUOM.Replicate(appId, appType, storeId, terminalId, fullReplication, batchSize);
            
            DoCallback(statusCallback, ReplicationTable.Price);

            //Price
            var price = new PriceReplication();
            price.Replicate(appId, appType, storeId, fullReplication, batchSize);

            DoCallback(statusCallback, ReplicationTable.SystemSettings);

            //SystemSettings
            var system = new SystemSettingsReplication();
            // No arguments are passed, so appId, storeId, fullReplication and batchSize have no
            // effect on this step.
            system.Replicate();

            DoCallback(statusCallback, ReplicationTable.Terminal);
            
            //Terminal
            var terminal = new TerminalReplication();
            terminal.Replicate(appId, appType, storeId, fullReplication, batchSize);

            DoCallback(statusCallback, ReplicationTable.StaffPermission);
                        
            //StaffPermission
            var staffpermission = new StaffPermissionReplication();
            staffpermission.Replicate(appId, appType, storeId, fullReplication, batchSize);

            DoCallback(statusCallback, ReplicationTable.StaffStoreLink);

            //StaffStoreLink
            var staffStoreLink = new StaffStoreLinkReplication();
            staffStoreLink.Replicate(appId, appType, storeId, fullReplication, batchSize);

            DoCallback(statusCallback, ReplicationTable.Hierarchy);

            //Hierarchy
            var hierarchy = new HierarchyReplication();
            // The three hierarchy tables run last, in the order Hierarchy, HierarchyNode,
            // HierarchyLeaf.
            hierarchy.Replicate(appId, appType, storeId, fullReplication, batchSize);

            DoCallback(statusCallback, ReplicationTable.HierarchyNode);

            //HierarchyNode
            var hierarchyNode = new HierarchyNodeReplication();
            hierarchyNode.Replicate(appId, appType, storeId, fullReplication, batchSize);

            DoCallback(statusCallback, ReplicationTable.HierarchyLeaf);

            //HierarchyLeaf
            var hierarchyLeaf = new HierarchyNodeLeafReplication();
            // Nothing is reported after HierarchyLeaf, so a caller knows the run finished only
            // when ReplicateAll returns.
            hierarchyLeaf.Replicate(appId, appType, storeId, fullReplication, batchSize);
        }

        /// <summary>
        /// With statusCallback null, which is the default, every report is skipped. An exception
        /// thrown by the callback itself propagates and stops the remaining tables.
        /// </summary>
        private void DoCallback(Action<ReplicationTable> statusCallback, ReplicationTable table)
        {
            if (statusCallback != null)
            {
                statusCallback(table);
            }
        }
    }
}
