/*
 * Applies replicated price records to the local PRICE table. DeleteAll clears it for a full load.
 * Save processes one batch inside a single transaction, in list order. It reuses one prepared
 * upsert for live prices and calls Delete on the same connection for prices flagged as deleted.
 * Delete matches on store, item, variant, unit of measure, discount group and loyalty scheme;
 * currency code plays no part in it.
 */
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.Sqlite;
using MelriVik.Omni.Domain.DataModel.Base.Replication;
using Infrastructure.Data.SQLite.Pos.DB;

namespace Infrastructure.Data.SQLite.Pos.DataImport
{
    /// <summary>
    /// Imports prices into PRICE, keyed by store, item, variant, unit of measure, customer discount
    /// group and loyalty scheme.
    /// </summary>
    public class PriceImportRepository
    {
        /// <summary>
        /// INSERT OR REPLACE overwrites a row that clashes on the table's key rather than failing,
        /// so resending a price updates it in place.
        /// </summary>
        string sqlInsert = @"
INSERT OR REPLACE INTO PRICE(STOREID,ITEMID,UOMID,VARIANTID,CUSTOMERDISCOUNTGROUP,LOYALTYSCHEMECODE,CURRENCYCODE,UNITPRICE) 
VALUES(@STOREID,@ITEMID,@UOMID,@VARIANTID,@CUSTOMERDISCOUNTGROUP,@LOYALTYSCHEMECODE,@CURRENCYCODE,@UNITPRICE)
";

        public void DeleteAll()
        {
            using (SqliteConnection conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();

                using (SqliteCommand comm = new SqliteCommand("delete from PRICE", conn))
                {
                    comm.ExecuteNonQuery();
                }

                conn.Close();
            }
        }

        public void Save(List<ReplPrice> prices)
        {
            // A null or empty list returns at once without touching the database.
            if (prices == null || prices.Count == 0)
                return;

            using (SqliteConnection conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                // The transaction is committed only after the loop finishes; an exception skips
                // Commit and disposal rolls back every change in the batch.
                using (SqliteTransaction transaction = conn.BeginTransaction())
                using (var commInsert = conn.CreateCommand())
                {
                    commInsert.CommandText = sqlInsert;
                    var paramStoreId = new SqliteParameter("@STOREID", SqliteType.Text);
                    var paramItemId = new SqliteParameter("@ITEMID", SqliteType.Text);
                    var paramUOMId = new SqliteParameter("@UOMID", SqliteType.Text);
                    var paramVariantId = new SqliteParameter("@VARIANTID", SqliteType.Text);
                    var paramCustomerDiscountGroup = new SqliteParameter("@CUSTOMERDISCOUNTGROUP", SqliteType.Text);
                    var paramLoyaltySchemeCode = new SqliteParameter("@LOYALTYSCHEMECODE", SqliteType.Text);
                    var paramCurrencyCode = new SqliteParameter("@CURRENCYCODE", SqliteType.Text);
                    // UnitPrice is bound with DbType.Decimal; the other seven parameters are text.
                    var paramUnitPrice = new SqliteParameter("@UNITPRICE", DbType.Decimal);

                    commInsert.Parameters.Add(paramStoreId);
                    commInsert.Parameters.Add(paramItemId);
                    commInsert.Parameters.Add(paramUOMId);
                    commInsert.Parameters.Add(paramVariantId);
                    commInsert.Parameters.Add(paramCustomerDiscountGroup);
                    commInsert.Parameters.Add(paramLoyaltySchemeCode);
                    commInsert.Parameters.Add(paramCurrencyCode);
                    commInsert.Parameters.Add(paramUnitPrice);
                    // Preparing once lets each pass of the loop just assign values and execute.
                    commInsert.Prepare();

                    // Later entries win: a deletion followed by a fresh price for the same key
                    // leaves the new price stored.
                    foreach (var price in prices)
                    {
                        if (price.IsDeleted)
                        {
                            Delete(price, conn);
                        }
                        else
                        {
                            paramStoreId.Value = price.StoreId;
                            paramItemId.Value = price.ItemId;
                            paramUOMId.Value = price.UnitOfMeasureId;
                            paramVariantId.Value = price.VariantId;
                            paramCustomerDiscountGroup.Value = price.CustomerDiscountGroup;
                            paramLoyaltySchemeCode.Value = price.LoyaltySchemeCode;
                            paramCurrencyCode.Value = price.CurrencyCode;
                            paramUnitPrice.Value = price.UnitPrice;
                            commInsert.ExecuteNonQuery();
                        }
                    }
                    transaction.Commit();
                }
                conn.Close();
            }
        }

        void Delete(ReplPrice price, SqliteConnection conn)
        {
            using (SqliteCommand comm = conn.CreateCommand())
            {
                // All six fields must match, so a row under the same six values is deleted
                // whatever its currency, while a price differing in any of the six is left alone.
                comm.CommandText = @"delete from PRICE where STOREID = @STOREID and ITEMID = @ITEMID and VARIANTID = @VARIANTID and UOMID = @UOMID
and CUSTOMERDISCOUNTGROUP = @CUSTOMERDISCOUNTGROUP and LOYALTYSCHEMECODE = @LOYALTYSCHEMECODE";
                // Null key fields become empty strings, so they match only rows stored with empty
                // text; for example, a price with no variant deletes the row whose VARIANTID is
                // empty, never one holding NULL.
                comm.Parameters.AddWithValue("@STOREID", price.StoreId ?? string.Empty);
                comm.Parameters.AddWithValue("@ITEMID", price.ItemId ?? string.Empty);
                comm.Parameters.AddWithValue("@VARIANTID", price.VariantId ?? string.Empty);
                comm.Parameters.AddWithValue("@UOMID", price.UnitOfMeasureId ?? string.Empty);
                comm.Parameters.AddWithValue("@CUSTOMERDISCOUNTGROUP", price.CustomerDiscountGroup ?? string.Empty);
                comm.Parameters.AddWithValue("@LOYALTYSCHEMECODE", price.LoyaltySchemeCode ?? string.Empty);
                comm.ExecuteNonQuery();
            }
        }
    }
}
