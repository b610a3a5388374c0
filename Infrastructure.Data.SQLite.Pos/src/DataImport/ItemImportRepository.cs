/*
 * Imports replicated items into the ITEM table, seventeen columns per row. Save prepares one
 * seventeen-parameter upsert inside a transaction. Then, for each record in list order, it either
 * deletes by Id through Delete on the same connection or rebinds every parameter and executes. It
 * commits once at the end. DeleteAll clears the table separately and immediately.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Data.Sqlite;
using System.Data;
using MelriVik.Omni.Domain.DataModel.Base.Replication;
using MelriVik.Omni.Domain.DataModel.Base.Utils;
using Infrastructure.Data.SQLite.Pos.DB;

namespace Infrastructure.Data.SQLite.Pos.DataImport
{
    public class ItemImportRepository
    {
        /// <summary>
        /// The column list and the VALUES list must stay aligned position by position. A row that
        /// conflicts on a unique key is replaced whole, so no column keeps its old value.
        /// </summary>
        string sqlInsert = @"
INSERT OR REPLACE INTO ITEM(ID,DESCRIPTION,DETAIL,PRODUCTGROUPID,UOMID,TAXITEMGROUPID,ZEROPRICEVALID,NODISCOUNTALLOWED,KEYINGINPRICE,
KEYINGINQTY,SCALEITEM,MUSTKEYINCOMMENT,DATEBLOCKED,BLOCKEDONPOS,DATETOACTIVATEITEM,CROSSSELLINGEXISTS,UNITPRICE) 
VALUES(@ID,@DESCRIPTION,@DETAIL,@PRODUCTGROUPID,@UOMID,@TAXITEMGROUPID,@ZEROPRICEVALID,@NODISCOUNTALLOWED,@KEYINGINPRICE,
@KEYINGINQTY,@SCALEITEM,@MUSTKEYINCOMMENT,@DATEBLOCKED,@BLOCKEDONPOS,@DATETOACTIVATEITEM,@CROSSSELLINGEXISTS,@UNITPRICE)
";

        /// <summary>
        /// Deletes all items in one statement on its own connection, committing at once, unrelated
        /// to any Save batch.
        /// </summary>
        public void DeleteAll()
        {
            using (SqliteConnection conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();

                using (SqliteCommand comm = new SqliteCommand("delete from ITEM", conn))
                {
                    comm.ExecuteNonQuery();
                }

                conn.Close();
            }
        }

        /// <summary>
        /// Returns early on null or empty input. Because records are applied sequentially, a later
        /// entry for an Id wins: [delete X, upsert X] leaves X stored, while [upsert X, delete X]
        /// leaves no row.
        /// </summary>
        public void Save(List<ReplItem> items)
        {
            if (items == null || items.Count == 0)
                return;

            using (SqliteConnection conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();

                // Disposing the transaction without Commit after an exception rolls back every row
                // of the batch.
                using (SqliteTransaction transaction = conn.BeginTransaction())
                using (var commInsert = conn.CreateCommand())
                {
                    commInsert.CommandText = sqlInsert;
                    var paramId = new SqliteParameter("@ID", SqliteType.Text);
                    var paramDescription = new SqliteParameter("@DESCRIPTION", SqliteType.Text);
                    var paramDetail = new SqliteParameter("@DETAIL", SqliteType.Text);
                    var paramProductGroupId = new SqliteParameter("@PRODUCTGROUPID", SqliteType.Text);
                    var paramUOMId = new SqliteParameter("@UOMID", SqliteType.Text);
                    var paramTaxItemGroupId = new SqliteParameter("@TAXITEMGROUPID", SqliteType.Text);
                    // Flag values are assigned straight from the record with no conversion.
                    var paramZeroPriceValid = new SqliteParameter("@ZEROPRICEVALID", DbType.Int16);
                    var paramNoDiscountAllowed = new SqliteParameter("@NODISCOUNTALLOWED", DbType.Int16);
                    var paramKeyingInPrice = new SqliteParameter("@KEYINGINPRICE", SqliteType.Integer);
                    var paramKeyingInQty = new SqliteParameter("@KEYINGINQTY", SqliteType.Integer);
                    var paramScaleItem = new SqliteParameter("@SCALEITEM", DbType.Int16);
                    var paramMustkeyInComment = new SqliteParameter("@MUSTKEYINCOMMENT", DbType.Int16);
                    var paramDateBlocked = new SqliteParameter("@DATEBLOCKED", DbType.DateTime);
                    var paramBlockedonPos = new SqliteParameter("@BLOCKEDONPOS", DbType.Int16);
                    var paramDatetoActivateItem = new SqliteParameter("@DATETOACTIVATEITEM", DbType.DateTime);
                    var paramCrossSellingExists = new SqliteParameter("@CROSSSELLINGEXISTS", DbType.Int16);
                    var paramUnitPrice = new SqliteParameter("@UNITPRICE", DbType.Decimal);

                    commInsert.Parameters.Add(paramId);
                    commInsert.Parameters.Add(paramDescription);
                    commInsert.Parameters.Add(paramDetail);
                    commInsert.Parameters.Add(paramProductGroupId);
                    commInsert.Parameters.Add(paramUOMId);
                    commInsert.Parameters.Add(paramTaxItemGroupId);
                    commInsert.Parameters.Add(paramZeroPriceValid);
                    commInsert.Parameters.Add(paramNoDiscountAllowed);
                    commInsert.Parameters.Add(paramKeyingInPrice);
                    commInsert.Parameters.Add(paramKeyingInQty);
                    commInsert.Parameters.Add(paramScaleItem);
                    commInsert.Parameters.Add(paramMustkeyInComment);
                    commInsert.Parameters.Add(paramDateBlocked);
                    commInsert.Parameters.Add(paramBlockedonPos);
                    commInsert.Parameters.Add(paramDatetoActivateItem);
                    commInsert.Parameters.Add(paramCrossSellingExists);
                    commInsert.Parameters.Add(paramUnitPrice);
                    // Prepared once before the loop; the same command runs for every live item
                    // with only its values rebound.
                    commInsert.Prepare();

                    foreach (var item in items)
                    {
                        if (item.IsDeleted)
                        {
                            Delete(item.Id, conn);
                        }
                        else
                        {
                            paramId.Value = item.Id;
                            // The text fields other than Id are coalesced, so a missing
                            // description, detail, group, unit or tax group is stored as an empty
                            // string.
                            paramDescription.Value = item.Description ?? string.Empty;
                            paramDetail.Value = item.Details ?? string.Empty;
                            paramProductGroupId.Value = item.ProductGroupId ?? string.Empty;
                            // UOMID takes SalseUnitOfMeasure from the record.
                            paramUOMId.Value = item.SalseUnitOfMeasure ?? string.Empty;
                            paramTaxItemGroupId.Value = item.TaxItemGroupId ?? string.Empty;
                            paramZeroPriceValid.Value = item.ZeroPriceValId;
                            paramNoDiscountAllowed.Value = item.NoDiscountAllowed;
                            paramKeyingInPrice.Value = item.KeyingInPrice;
                            paramKeyingInQty.Value = item.KeyingInQty;
                            paramScaleItem.Value = item.ScaleItem;
                            paramMustkeyInComment.Value = item.MustKeyInComment;
                            paramDateBlocked.Value = item.DateBlocked;
                            paramBlockedonPos.Value = item.BlockedOnPos;
                            paramDatetoActivateItem.Value = item.DateToActivateItem;
                            paramCrossSellingExists.Value = item.CrossSellingExists;
                            paramUnitPrice.Value = item.UnitPrice;

                            commInsert.ExecuteNonQuery();
                        }
                    }
                    // Deletes made through Delete ran on this connection during the open
                    // transaction, so they commit with the upserts.
                    transaction.Commit();
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Single-use, unprepared command on Save's connection. A null Id becomes an empty string,
        /// which matches only a row with an empty ID.
        /// </summary>
        void Delete(string Id, SqliteConnection conn)
        {
            using (SqliteCommand comm = conn.CreateCommand())
            {
                comm.CommandText = "delete from ITEM where ID = @ID";
                comm.Parameters.AddWithValue("@ID", Id ?? string.Empty);
                comm.ExecuteNonQuery();
            }
        }
    }
}
