/*
 * Writes replicated discount records into the local SQLite DISCOUNTS table. Save runs the whole
 * batch in one transaction with one prepared INSERT OR REPLACE command whose thirteen parameters
 * are rebound for each record. Records flagged as deleted go instead to Delete, which removes rows
 * matching ten of those columns on the same connection. Commit happens once after the loop, so an
 * exception during the batch leaves the table unchanged. DeleteAll empties the table on its own
 * connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Microsoft.Data.Sqlite;
using MelriVik.Omni.Domain.DataModel.Base.Replication;
using MelriVik.Omni.Domain.DataModel.Pos.Replication;
using Infrastructure.Data.SQLite.Pos.DB;

namespace Infrastructure.Data.SQLite.Pos.DataImport
{
    public class DiscountsImportRepository
    {
        /// <summary>
        /// When a new row conflicts with a unique or primary-key constraint on DISCOUNTS, SQLite
        /// replaces the old row; which columns form that constraint is set by the schema, not here.
        /// </summary>
        private string sqlInsert =
@"
INSERT OR REPLACE INTO DISCOUNTS( 
        STOREID,
        PRIORITYNO,
        ITEMID,
        VARIANTID,
        CUSTOMERDISCOUNTGROUP,
        LOYALTYSCHEMECODE,
        FROMDATE,
        TODATE,
        UOMID,
        CURRENCYCODE,
        MINIMUMQUANTITY,
        DISCOUNT,
        OFFERNO) 
VALUES( @STOREID,
        @PRIORITYNO,
        @ITEMID,
        @VARIANTID,
        @CUSTOMERDISCOUNTGROUP,
        @LOYALTYSCHEMECODE,
        @FROMDATE,
        @TODATE,
        @UOMID,
        @CURRENCYCODE,
        @MINIMUMQUANTITY,
        @DISCOUNT,
        @OFFERNO)
";

        /// <summary>
        /// Clears DISCOUNTS entirely with a single statement on a separate connection, taking
        /// effect as soon as it runs.
        /// </summary>
        public void DeleteAll()
        {
            using (SqliteConnection dbcon = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                dbcon.Open();
                using (SqliteCommand cmd = new SqliteCommand("delete from DISCOUNTS", dbcon))
                {
                    cmd.ExecuteNonQuery();
                }
                dbcon.Close();
            }
        }

        /// <summary>
        /// Records are handled in list order inside one transaction, and the command comes from
        /// CreateCommand so it is enlisted in that transaction. A null or empty list returns
        /// without opening a connection.
        /// </summary>
        public void Save(List<ReplDiscount> discounts)
        {
            if (discounts == null || discounts.Count == 0)
                return;

            //Inserting the entries in database          
            using (SqliteConnection dbcon = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                dbcon.Open();
                using (SqliteTransaction transaction = dbcon.BeginTransaction())
                {
                    using (SqliteCommand cmd = dbcon.CreateCommand())
                    {
                        cmd.CommandText = sqlInsert;

                        var prStoreId = new SqliteParameter("@STOREID", SqliteType.Text);
                        var prPriorityNo = new SqliteParameter("@PRIORITYNO", SqliteType.Integer);
                        var prItemId = new SqliteParameter("@ITEMID", SqliteType.Text);
                        var prVariantId = new SqliteParameter("@VARIANTID", SqliteType.Text);
                        var prCustomerDiscountGroup = new SqliteParameter("@CUSTOMERDISCOUNTGROUP", SqliteType.Text);
                        var prLoyaltySchemeCode = new SqliteParameter("@LOYALTYSCHEMECODE", SqliteType.Text);
                        // FROMDATE and TODATE are bound as DbType.DateTime, so the stored text
                        // format is chosen by the provider; Delete therefore compares them through
                        // SQLite's DateTime() rather than as raw strings.
                        var prFromDate = new SqliteParameter("@FROMDATE", DbType.DateTime);
                        var prToDate = new SqliteParameter("@TODATE", DbType.DateTime);
                        var prUnitOfMeasureId = new SqliteParameter("@UOMID", SqliteType.Text);
                        var prCurrencyCode = new SqliteParameter("@CURRENCYCODE", SqliteType.Text);
                        var prMinimumQuantity = new SqliteParameter("@MINIMUMQUANTITY", DbType.Decimal);
                        var prDiscountValue = new SqliteParameter("@DISCOUNT", DbType.Decimal);
                        var prOfferNumber = new SqliteParameter("@OFFERNO", SqliteType.Text);
                       
                        cmd.Parameters.Add(prStoreId);
                        cmd.Parameters.Add(prPriorityNo);
                        cmd.Parameters.Add(prItemId);
                        cmd.Parameters.Add(prVariantId);
                        cmd.Parameters.Add(prCustomerDiscountGroup);
                        cmd.Parameters.Add(prLoyaltySchemeCode);
                        cmd.Parameters.Add(prFromDate);
                        cmd.Parameters.Add(prToDate);
                        cmd.Parameters.Add(prUnitOfMeasureId);
                        cmd.Parameters.Add(prCurrencyCode);
                        cmd.Parameters.Add(prMinimumQuantity);
                        cmd.Parameters.Add(prDiscountValue);
                        cmd.Parameters.Add(prOfferNumber);
                      
                        // Prepared once; the loop only replaces parameter values, so every
                        // non-deleted record reuses the same compiled statement.
                        cmd.Prepare();
                        foreach (var discount in discounts)
                        {
                            // A deleted record is removed and never inserted. CURRENCYCODE,
                            // DISCOUNT and OFFERNO play no part in finding the row to remove.
                            if (discount.IsDeleted)
                            {
                                Delete(discount.StoreId, discount.ItemId, discount.VariantId, discount.UnitOfMeasureId, discount.PriorityNo, discount.CustomerDiscountGroup, discount.LoyaltySchemeCode, discount.FromDate, discount.ToDate, discount.MinimumQuantity, dbcon);
                                continue;
                            }
                            prStoreId.Value = discount.StoreId;
                            prPriorityNo.Value = discount.PriorityNo;
                            prItemId.Value = discount.ItemId;
                            prVariantId.Value = discount.VariantId;
                            prCustomerDiscountGroup.Value = discount.CustomerDiscountGroup;
                            prLoyaltySchemeCode.Value = discount.LoyaltySchemeCode;
                            prFromDate.Value = discount.FromDate;
                            prToDate.Value = discount.ToDate;
                            prUnitOfMeasureId.Value = discount.UnitOfMeasureId;
                            prCurrencyCode.Value = discount.CurrencyCode;
                            prMinimumQuantity.Value = discount.MinimumQuantity;
                            prDiscountValue.Value = discount.DiscountValue;
                            prOfferNumber.Value = discount.OfferNo;
                            
                            cmd.ExecuteNonQuery();
                        }

                        // Reached only if every record succeeded; otherwise disposing the
                        // uncommitted transaction undoes all inserts and deletes of this batch.
                        transaction.Commit();
                    }
                }
                dbcon.Close();
            }
        }

        /// <summary>
        /// Removes the rows whose ten key columns all equal the given values, on the caller's
        /// connection so it joins the Save transaction. Every condition is an equality, so a row
        /// that differs in any one of them is kept; for example, a row with MINIMUMQUANTITY 5 stays
        /// when the record carries 10.
        /// </summary>
        private void Delete(string storeId, string itemId, string variantId, string unitOfMeasureId, int priorityNo, string customerDiscountGroup,  string loyaltySchemeCode, DateTime fromDate, DateTime toDate, decimal minimumQuantity, SqliteConnection conn)
        {
            using (SqliteCommand cmd = conn.CreateCommand())
            {
                // DateTime() on both sides turns each value into plain date-and-time text without
                // fractional seconds. A stored value with a fractional-seconds suffix or a
                // different date/time separator therefore still equals the parameter when the
                // whole seconds agree.
                cmd.CommandText = "delete from DISCOUNTS where STOREID = @STOREID  AND ITEMID = @ITEMID AND VARIANTID = @VARIANTID AND UOMID = @UOMID AND PRIORITYNO = @PRIORITYNO  AND CUSTOMERDISCOUNTGROUP = @CUSTOMERDISCOUNTGROUP AND LOYALTYSCHEMECODE = @LOYALTYSCHEMECODE AND DateTime(FROMDATE) = DateTime(@FROMDATE) AND DateTime(TODATE) = DateTime(@TODATE) AND MINIMUMQUANTITY = @MINIMUMQUANTITY";
                // Null text keys are sent as empty strings so every parameter has a value; a null
                // key then only matches rows that hold an empty string in that column.
                cmd.Parameters.AddWithValue("@STOREID", storeId ?? string.Empty);
                cmd.Parameters.AddWithValue("@ITEMID", itemId ?? string.Empty);
                cmd.Parameters.AddWithValue("@VARIANTID", variantId ?? string.Empty);
                cmd.Parameters.AddWithValue("@UOMID", unitOfMeasureId ?? string.Empty);
                cmd.Parameters.AddWithValue("@PRIORITYNO", priorityNo);
                cmd.Parameters.AddWithValue("@CUSTOMERDISCOUNTGROUP", customerDiscountGroup ?? string.Empty);
                cmd.Parameters.AddWithValue("@LOYALTYSCHEMECODE", loyaltySchemeCode ?? string.Empty);
                // The invariant culture with an explicit pattern keeps the calendar and separators
                // fixed whatever culture the process runs under, giving text that SQLite's
                // DateTime() can parse.
                cmd.Parameters.AddWithValue("@FROMDATE", fromDate.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
                cmd.Parameters.AddWithValue("@TODATE", toDate.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
                cmd.Parameters.AddWithValue("@MINIMUMQUANTITY", minimumQuantity);
                cmd.ExecuteNonQuery();
            }
        }
    }
}
