/*
 * Copies replicated barcode mask segment records into BARCODEMASKSEGMENTTABLE, each row linked to
 * a mask through MASK_ID. Save runs one prepared INSERT OR REPLACE per live record within a single
 * transaction and removes records flagged as deleted by their integer ID on the same connection.
 * DeleteAll empties the table on its own connection and is independent of Save.
 */
using System.Collections.Generic;
using Infrastructure.Data.SQLite.Pos.DB;
using MelriVik.Omni.Domain.DataModel.Base.Replication;
using Microsoft.Data.Sqlite;

namespace Infrastructure.Data.SQLite.Pos.DataImport
{
    public class BarcodeMaskSegmentImportRepository
    {
        private string sqlInsert =
            @"
INSERT OR REPLACE INTO BARCODEMASKSEGMENTTABLE(ID, MASK_ID, NUMBER, LENGTH, TYPE, DECIMALS, CHAR) 
VALUES(@ID, @MASK_ID, @NUMBER, @LENGTH, @TYPE, @DECIMALS, @CHAR)
";

        public void DeleteAll()
        {
            using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();

                using (var command = new SqliteCommand("delete from BARCODEMASKSEGMENTTABLE", conn))
                {
                    command.ExecuteNonQuery();
                }
                conn.Close();
            }
        }

        /// <summary>
        /// A null or empty list returns before any connection opens. Segment rows are written as
        /// given: nothing here checks that MASK_ID names a row in BARCODEMASKTABLE, and deleting a
        /// segment does not touch its mask.
        /// </summary>
        public void Save(List<ReplBarcodeMaskSegment> barcodeMaskSegments)
        {
            if (barcodeMaskSegments == null || barcodeMaskSegments.Count == 0)
                return;

            using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();

                using (var transaction = conn.BeginTransaction())
                {
                    using (var command = conn.CreateCommand())
                    {
                        command.CommandText = sqlInsert;
                        command.Transaction = transaction;
                        // Every column except CHAR is bound as an integer. Parameters are added
                        // once and then only reassigned, so the prepared statement is compiled a
                        // single time for the batch.
                        var paramId = new SqliteParameter("@ID", SqliteType.Integer);
                        var paramMaskId = new SqliteParameter("@MASK_ID", SqliteType.Integer);
                        var paramNumber = new SqliteParameter("@NUMBER", SqliteType.Integer);
                        var paramLength = new SqliteParameter("@LENGTH", SqliteType.Integer);
                        var paramSegmentType = new SqliteParameter("@TYPE", SqliteType.Integer);
                        var paramDecimals = new SqliteParameter("@DECIMALS", SqliteType.Integer);
                        var paramChar = new SqliteParameter("@CHAR", SqliteType.Text);

                        command.Parameters.Add(paramId);
                        command.Parameters.Add(paramMaskId);
                        command.Parameters.Add(paramNumber);
                        command.Parameters.Add(paramLength);
                        command.Parameters.Add(paramSegmentType);
                        command.Parameters.Add(paramDecimals);
                        command.Parameters.Add(paramChar);

                        command.Prepare();

                        foreach (var item in barcodeMaskSegments)
                        {
                            if (item.IsDeleted)
                            {
                                // Deleted records skip the insert entirely, and because records
                                // are handled in list order, a later live copy of the same ID
                                // would write the row back.
                                Delete(item.Id, conn);
                                continue;
                            }

                            paramId.Value = item.Id;
                            paramMaskId.Value = item.MaskId;
                            paramNumber.Value = item.Number;
                            paramLength.Value = item.Length;
                            paramSegmentType.Value = item.SegmentType;
                            paramDecimals.Value = item.Decimals;
                            paramChar.Value = item.Char;

                            command.ExecuteNonQuery();
                        }
                        // Only after this commit do the inserts and deletes persist, and an
                        // exception in the loop leaves them rolled back when the transaction is
                        // disposed.
                        transaction.Commit();
                    }
                }
                conn.Close();
            }
        }

        private void Delete(int Id, SqliteConnection conn)
        {
            using (var command = conn.CreateCommand())
            {
                // For Id 12 the command text becomes where ID = '12', and since an int cannot
                // carry quotes, the literal always stays one value.
                command.CommandText = $"delete from BARCODEMASKSEGMENTTABLE where ID = '{Id}'";
                command.ExecuteNonQuery();
            }
        }
    }
}
