/*
 * Copies replicated barcode records into the local SQLite BARCODE table. Save opens its own
 * connection, prepares one INSERT OR REPLACE with six bound parameters and walks the list in order
 * inside one transaction. Records flagged as deleted are removed by their barcode key through
 * Delete on the same connection, and all others are written or overwritten. DeleteAll empties the
 * table on a separate connection, and no state is shared between calls except the fixed insert
 * text.
 */
using System;
using System.Collections.Generic;
using Infrastructure.Data.SQLite.Pos.DB;
using MelriVik.Omni.Domain.DataModel.Base.Replication;
using Microsoft.Data.Sqlite;
using System.Data;

namespace Infrastructure.Data.SQLite.Pos.DataImport
{
    public class BarcodeImportRepository
    {
        /// <summary>
        /// OR REPLACE makes SQLite drop any existing row that clashes on a unique or primary key
        /// before inserting, so importing the same record twice overwrites it instead of failing.
        /// </summary>
        private string sqlInsert =
            @"
INSERT OR REPLACE INTO BARCODE(BARCODE,ITEMID,VARIANTID,UNITOFMEASUREID,BLOCKED,DESCRIPTION) 
VALUES(@BARCODE,@ITEMID,@VARIANTID,@UNITOFMEASUREID,@BLOCKED,@DESCRIPTION)
";

        public void DeleteAll()
        {
            using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();

                using (var command = new SqliteCommand("delete from BARCODE", conn))
                {
                    command.ExecuteNonQuery();
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Does nothing, and opens no connection, for a null or empty list. Records are handled in
        /// list order, so if one barcode appears first live and later deleted, the delete wins, and
        /// the reverse order leaves the row in place.
        /// </summary>
        public void Save(List<ReplBarcode> barcodes)
        {
            if (barcodes == null || barcodes.Count == 0)
                return;

            using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();


                using (var transaction = conn.BeginTransaction())
                {
                    using (var command = conn.CreateCommand())
                    {
                        command.CommandText = sqlInsert;
                        // The parameter objects are created once and kept in locals, and the loop
                        // only swaps their Value, so the prepared statement is reused for every
                        // row.
                        var paramId = new SqliteParameter("@BARCODE", SqliteType.Text);
                        var paramItemId = new SqliteParameter("@ITEMID", SqliteType.Text);
                        var paramVariantId = new SqliteParameter("@VARIANTID", SqliteType.Text);
                        var paramUOM = new SqliteParameter("@UNITOFMEASUREID", SqliteType.Text);
                        var paramBlocked = new SqliteParameter("@BLOCKED", DbType.Int16);
                        var paramDesc = new SqliteParameter("@DESCRIPTION", SqliteType.Text);

                        command.Parameters.Add(paramId);
                        command.Parameters.Add(paramItemId);
                        command.Parameters.Add(paramVariantId);
                        command.Parameters.Add(paramUOM);
                        command.Parameters.Add(paramBlocked);
                        command.Parameters.Add(paramDesc);

                        command.Prepare();

                        foreach (var item in barcodes)
                        {
                            if (item.IsDeleted)
                            {
                                Delete(item.Id, conn);
                                continue;
                            }

                            paramId.Value = item.Id;
                            paramItemId.Value = item.ItemId;
                            paramVariantId.Value = item.VariantId;
                            paramUOM.Value = item.UnitOfMeasure;
                            paramBlocked.Value = item.Blocked;
                            paramDesc.Value = item.Description;

                            command.ExecuteNonQuery();
                        }
                    }
                    // Nothing is kept unless this runs, because an exception earlier in the loop
                    // disposes the uncommitted transaction, which rolls back every insert and
                    // delete of the batch.
                    transaction.Commit();
                }
                conn.Close();
            }
        }

        private void Delete(string Id, SqliteConnection conn)
        {
            using (var command = conn.CreateCommand())
            {
                command.CommandText = "delete from BARCODE where BARCODE = @ID";
                // A null Id is sent as DBNull, and BARCODE = NULL is never true in SQL, so such a
                // record deletes nothing.
                command.Parameters.AddWithValue("@ID", (object)Id ?? DBNull.Value);
                command.ExecuteNonQuery();
            }
        }
    }
}
