/*
 * Reads retail items and related lookup data: items by id, barcode or text search, units of
 * measure, an item's unit list, and the PLU menu pages. Get is the core lookup: it resolves the
 * item's unit and loads its variants through VariantProvider. GetByBarcode first reads the barcode
 * row and then calls Get. Every method uses the Connection it is given and maps rows with a static
 * populator passed to the base GetList. Blocked items and blocked barcodes raise
 * ItemBlockedException instead of being returned.
 */
using System.Data;
using Infrastructure.Data.SQLite.Pos.DB;
using MelriVik.Omni.Domain.DataModel.Base.Retail;
using MelriVik.Omni.Domain.DataModel.Pos.Items;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions.Exceptions;
using Microsoft.Data.Sqlite;

namespace Infrastructure.Data.SQLite.Pos.Items
{
    /// <summary>
    /// Reads items, their barcodes and units of measure, and the PLU menu.
    /// </summary>
    internal class ItemProvider : DataProvider
    {
        /// <summary>
        /// An item blocked on the POS is not sold.
        /// </summary>
        private static RetailItem ItemPopulator(IDataReader dr)
        {
            // The check sits in the populator, so it runs for every row read. A blocked item
            // therefore makes Get throw rather than return null.
            if (SqliteHelper.ToBool(dr["BLOCKEDONPOS"]))
            {
                throw new ItemBlockedException();
            }
            // The unit built here carries only UOMID, with an empty description. Get replaces it
            // with the unit found in UNITOFMEASURE.
            return new RetailItem((string)dr["ID"])
            {
                Description = (string)dr["DESCRIPTION"],
                TaxGroupId = (string)dr["TAXITEMGROUPID"],
                UnitPrice = Convert.ToDecimal(dr["UNITPRICE"]),
                DiscountAllowed = !SqliteHelper.ToBool(dr["NODISCOUNTALLOWED"]),
                UnitOfMeasure = new UnitOfMeasure((string)dr["UOMID"], string.Empty)
            };
        }

        private static UnitOfMeasure UnitOfMeasurePopulator(IDataReader dr)
        {
            return new UnitOfMeasure((string)dr["ID"], (string)dr["DESCRIPTION"]);
        }

        private static ItemUnitOfMeasure ItemUnitOfMeasurePopulator(IDataReader dr)
        {
            return new ItemUnitOfMeasure
            {
                ItemId = (string)dr["ITEMID"],
                Code = (string)dr["CODE"],
                QtyPrUOM = Convert.ToDecimal(dr["QTYPERUNITOFMEASURE"]),
                Selection = SqliteHelper.ToBool(dr["SELECTION"])
            };
        }

        private static PLUMenuRetailItem PluPopulator(IDataReader dr)
        {
            return new PLUMenuRetailItem
            {
                StoreId = (string)dr["STOREID"],
                PageId = dr.GetInt32(dr.GetOrdinal("PAGEID")),
                PageIndex = dr.GetInt32(dr.GetOrdinal("PAGEINDEX")),
                ItemId = (string)dr["ITEMID"],
                Description = (string)dr["DESCRIPTION"],
                ItemImage = (string)dr["ITEMIMAGE"]
            };
        }

        /// <summary>
        /// The item in the given unit, or in its sales unit when uomId is empty; null when no item
        /// has that id.
        /// </summary>
        public RetailItem Get(Connection connection, string itemId, string uomId)
        {
            using (var cmd = connection.CreateCommand("select * from ITEM where ID=@ID"))
            {
                cmd.Parameters.Add(new SqliteParameter("@ID", SqliteType.Text) { Value = itemId ?? string.Empty });
                var list = GetList(connection, cmd, ItemPopulator);
                if (list.Count == 0)
                {
                    return null;
                }
                RetailItem item = list[0];
                // A null or empty uomId falls back to the item's own UOMID. For example, Get(conn,
                // "A1", null) on a row with UOMID PCS looks up PCS.
                string unitId = string.IsNullOrEmpty(uomId) ? item.UnitOfMeasure.Id : uomId;
                // When the unit is not in UNITOFMEASURE, the item still gets a unit with that id
                // and an empty description, so UnitOfMeasure is never null after Get.
                item.UnitOfMeasure = GetUnitOfMeasure(connection, unitId) ?? new UnitOfMeasure(unitId, string.Empty);
                // Variants are read on the same connection, which adds one query per item.
                item.Variants = new VariantProvider().GetItemVariants(connection, item.Id);
                return item;
            }
        }

        /// <summary>
        /// The barcode's item in the barcode's unit and variant; null for an unknown barcode.
        /// </summary>
        public RetailItem GetByBarcode(Connection connection, string barcode)
        {
            string itemId, variantId, uomId;
            using (var cmd = connection.CreateCommand("select * from BARCODE where BARCODE=@BARCODE"))
            {
                cmd.Parameters.Add(new SqliteParameter("@BARCODE", SqliteType.Text) { Value = barcode ?? string.Empty });
                using (var dr = cmd.ExecuteReader())
                {
                    if (!dr.Read())
                    {
                        return null;
                    }
                    // A blocked barcode throws even when its item is not blocked. Otherwise the
                    // item id, variant and unit are copied out before the reader is disposed, and
                    // only then does Get run its own commands on the same connection.
                    if (SqliteHelper.ToBool(dr["BLOCKED"]))
                    {
                        throw new ItemBlockedException();
                    }
                    itemId = (string)dr["ITEMID"];
                    variantId = (string)dr["VARIANTID"];
                    uomId = (string)dr["UNITOFMEASUREID"];
                }
            }
            RetailItem item = Get(connection, itemId, uomId);
            if (item != null)
            {
                item.Barcode = new Barcode { Id = barcode };
                // The barcode's variant is picked from the variants just loaded. A VARIANTID that
                // is not among them leaves SelectedVariant null.
                item.SelectedVariant = item.Variants.FirstOrDefault(x => x.Id == variantId);
            }
            return item;
        }

        public List<RetailItem> Search(Connection connection, string search)
        {
            // Blocked items are filtered out in SQL, so the populator's blocked check never throws
            // here.
            using (var cmd = connection.CreateCommand("select * from ITEM where BLOCKEDONPOS=0 and (ID like @SEARCH or DESCRIPTION like @SEARCH) order by DESCRIPTION"))
            {
                // Wrapping the text in % makes it match anywhere in ID or DESCRIPTION, and any %
                // or _ the text contains acts as a wildcard. A null search gives %%, which returns
                // every unblocked item.
                cmd.Parameters.Add(new SqliteParameter("@SEARCH", SqliteType.Text) { Value = "%" + search + "%" });
                return GetList(connection, cmd, ItemPopulator);
            }
        }

        /// <summary>
        /// Returns null for an unknown unit.
        /// </summary>
        public UnitOfMeasure GetUnitOfMeasure(Connection connection, string id)
        {
            using (var cmd = connection.CreateCommand("select * from UNITOFMEASURE where ID=@ID"))
            {
                cmd.Parameters.Add(new SqliteParameter("@ID", SqliteType.Text) { Value = id ?? string.Empty });
                return GetList(connection, cmd, UnitOfMeasurePopulator).FirstOrDefault();
            }
        }

        public List<ItemUnitOfMeasure> GetItemUnitOfMeasures(Connection connection, string itemId)
        {
            using (var cmd = connection.CreateCommand("select * from ITEMUNITOFMEASURE where ITEMID=@ITEMID order by UOMORDER, CODE"))
            {
                cmd.Parameters.Add(new SqliteParameter("@ITEMID", SqliteType.Text) { Value = itemId ?? string.Empty });
                return GetList(connection, cmd, ItemUnitOfMeasurePopulator);
            }
        }

        public List<PLUMenuRetailItem> GetPluMenu(Connection connection)
        {
            // PLU entries come ordered by page, then by position within the page.
            using (var cmd = connection.CreateCommand("select * from PLU order by PAGEID, PAGEINDEX"))
            {
                return GetList(connection, cmd, PluPopulator);
            }
        }
    }
}
