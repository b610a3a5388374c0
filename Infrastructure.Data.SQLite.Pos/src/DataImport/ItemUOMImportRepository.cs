/*
 * Stores the units of measure for replicated items, one ITEMUNITOFMEASURE row per item and code
 * pair. Save applies the list in order inside one transaction. It upserts live records with a
 * shared prepared command and removes deleted ones by item and code through Delete. DeleteAll
 * clears the table on its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Data.Sqlite;
using System.Data;
using MelriVik.Omni.Domain.DataModel.Base.Replication;
using Infrastructure.Data.SQLite.Pos.DB;

namespace Infrastructure.Data.SQLite.Pos.DataImport
{
    public class ItemUOMImportRepository
    {
        /// <summary>
        /// A row that conflicts on a unique key is replaced whole. COUNTASONE and UOMORDER are
        /// therefore reset to the constants Save binds, whatever they held before.
        /// </summary>
        string sqlInsert = @"INSERT OR REPLACE INTO ITEMUNITOFMEASURE(ITEMID, CODE, QTYPERUNITOFMEASURE, COUNTASONE, UOMORDER, SELECTION)
              VALUES(@ITEMID, @CODE, @QTYPERUNITOFMEASURE, @COUNTASONE, @UOMORDER, @SELECTION)
";

        /// <summary>
        /// Removes all unit rows at once, outside any Save transaction.
        /// </summary>
        public void DeleteAll()
        {
            using (SqliteConnection conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();

                using (SqliteCommand comm = new SqliteCommand("delete from ITEMUNITOFMEASURE", conn))
                {
                    comm.ExecuteNonQuery();
                }

                conn.Close();
            }
        }

        public void Save(List<ReplItemUnitOfMeasure> itemUoms)
        {
            // A null or empty list is a no-op, with no connection opened.
            if (itemUoms == null || itemUoms.Count == 0)
                return;

            using (SqliteConnection conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();

                // If a statement throws before Commit, disposal rolls the transaction back, so no
                // partial batch is kept.
                using (SqliteTransaction transaction = conn.BeginTransaction())
                using (var commInsert = conn.CreateCommand())
                {
                    commInsert.CommandText = sqlInsert;
                    var paramItemId = new SqliteParameter("@ITEMID", SqliteType.Text);
                    var paramCode = new SqliteParameter("@CODE", SqliteType.Text);
                    var paramQtyPerUOM = new SqliteParameter("@QTYPERUNITOFMEASURE", DbType.Decimal);
                    var paramCountAsOne = new SqliteParameter("@COUNTASONE", DbType.Boolean);
                    var paramUomOrder = new SqliteParameter("@UOMORDER", SqliteType.Integer);
                    var paramSelection = new SqliteParameter("@SELECTION", DbType.Boolean);

                    commInsert.Parameters.Add(paramItemId);
                    commInsert.Parameters.Add(paramCode);
                    commInsert.Parameters.Add(paramQtyPerUOM);
                    commInsert.Parameters.Add(paramCountAsOne);
                    commInsert.Parameters.Add(paramUomOrder);
                    commInsert.Parameters.Add(paramSelection);
                    commInsert.Prepare();

                    foreach (var itemUom in itemUoms)
                    {
                        if (itemUom.IsDeleted)
                        {
                            // A deleted record is matched by both ItemId and Code, so deleting one
                            // unit leaves the item's other units in place.
                            Delete(itemUom.ItemId, itemUom.Code, conn);
                        }
                        else
                        {
                            paramItemId.Value = itemUom.ItemId;
                            paramCode.Value = itemUom.Code;
                            paramQtyPerUOM.Value = itemUom.QtyPrUOM;
                            // Every imported row gets COUNTASONE false and UOMORDER 0; neither
                            // comes from the record. For example, a record with QtyPrUOM 12 and
                            // Selection true is stored with those two values, COUNTASONE false and
                            // UOMORDER 0.
                            paramCountAsOne.Value = false;
                            paramUomOrder.Value = 0;
                            paramSelection.Value = itemUom.Selection;
                            commInsert.ExecuteNonQuery();
                        }
                    }
                    transaction.Commit();
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Runs an unprepared two-value delete on Save's connection while its transaction is open.
        /// A null item id or code becomes an empty string, which matches only rows whose value is
        /// empty.
        /// </summary>
        void Delete(string itemId, string code, SqliteConnection conn)
        {
            using (var comm = conn.CreateCommand())
            {
                comm.CommandText = "delete from ITEMUNITOFMEASURE where ITEMID = @ITEMID and CODE = @CODE";
                comm.Parameters.AddWithValue("@ITEMID", itemId ?? string.Empty);
                comm.Parameters.AddWithValue("@CODE", code ?? string.Empty);
                comm.ExecuteNonQuery();
            }
        }
    }
}
