/*
 * Serves item, barcode, variant, unit-of-measure and PLU-menu lookups from the local SQLite store.
 * Each public method passes a provider call to Read, which opens a fresh Connection, runs the call
 * on it and disposes it, so no connection is shared between calls. Failures reach callers as
 * POSSQLException tagged with a code for the operation, while ItemBlockedException passes through.
 */
using Infrastructure.Data.SQLite.Pos.DB;
using MelriVik.Omni.Domain.DataModel.Base.Retail;
using MelriVik.Omni.Domain.DataModel.Pos.Items;
using MelriVik.Omni.Domain.DataModel.Pos.Items.SpecialCase;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions.Exceptions;
using MelriVik.Omni.Domain.Services.Pos.Items;

namespace Infrastructure.Data.SQLite.Pos.Items
{
    /// <summary>
    /// The replicated items. An unknown item or barcode gives an UnknownRetailItem; a blocked one
    /// throws ItemBlockedException.
    /// </summary>
    public class ItemRepository : ILocalItemRepository
    {
        public RetailItem GetRetailItemById(string itemId, string uomId)
        {
            // A null from the provider becomes an UnknownRetailItem carrying the searched id, so
            // this never returns null.
            return Read(SQLStatusCode.GetItemByIdError, conn => new ItemProvider().Get(conn, itemId, uomId) ?? new UnknownRetailItem(itemId));
        }

        public RetailItem GetRetailItemByBarcode(string barcode)
        {
            // Here the unknown item is built from the barcode string, not from an item id.
            return Read(SQLStatusCode.GetItemByBarcodeError, conn => new ItemProvider().GetByBarcode(conn, barcode) ?? new UnknownRetailItem(barcode));
        }

        public List<RetailItem> RetailItemSearch(string search)
        {
            return Read(SQLStatusCode.GetItemsByItemSearchError, conn => new ItemProvider().Search(conn, search));
        }

        public List<VariantRegistration> GetVariantsByItemId(string itemId)
        {
            return Read(SQLStatusCode.GetVariantsByItemIdError, conn => new VariantProvider().GetItemVariants(conn, itemId));
        }

        public UnitOfMeasure UnitOfMeasureGetById(string id)
        {
            return Read(SQLStatusCode.GetUnitOfMeasureByIdError, conn => new ItemProvider().GetUnitOfMeasure(conn, id));
        }

        public List<ItemUnitOfMeasure> ItemUnitOfMeasuresGetByItemId(string itemId)
        {
            // Failures of this lookup are reported under the general GetItemsError code.
            return Read(SQLStatusCode.GetItemsError, conn => new ItemProvider().GetItemUnitOfMeasures(conn, itemId));
        }

        public List<PLUMenuRetailItem> PluMenuRetailItemsGet()
        {
            return Read(SQLStatusCode.GetPLUMenuItemsError, conn => new ItemProvider().GetPluMenu(conn));
        }

        /// <summary>
        /// Runs the read on its own connection; database failures are wrapped with the code.
        /// </summary>
        private static T Read<T>(SQLStatusCode statusCode, Func<Connection, T> read)
        {
            try
            {
                using (Connection conn = new Connection())
                {
                    return read(conn);
                }
            }
            catch (ItemBlockedException)
            {
                // Rethrown as it is, so a blocked item is not reported as a database error.
                throw;
            }
            catch (Exception ex)
            {
                // Every other exception, including a failure to open the connection, is wrapped
                // with the caller's status code.
                throw new POSSQLException(statusCode, ex);
            }
        }
    }
}
