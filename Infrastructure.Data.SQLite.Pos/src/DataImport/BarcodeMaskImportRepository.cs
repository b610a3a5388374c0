/*
 * Copies replicated barcode mask records into BARCODEMASKTABLE. Save binds seven typed parameters
 * to one prepared INSERT OR REPLACE, ties the command to the transaction it opened and processes
 * the list in order. Records flagged as deleted are removed by integer ID, and others are written
 * or overwritten. All work runs in one transaction committed after the loop, and DeleteAll empties
 * the table separately on its own connection.
 */
using System.Collections.Generic;
using Infrastructure.Data.SQLite.Pos.DB;
using MelriVik.Omni.Domain.DataModel.Base.Replication;
using Microsoft.Data.Sqlite;

namespace Infrastructure.Data.SQLite.Pos.DataImport
{
    public class BarcodeMaskImportRepository
    {
        private string sqlInsert =
            @"
INSERT OR REPLACE INTO BARCODEMASKTABLE(ID, MASK, DESCRIPTION, TYPE, PREFIX, SYMBOLOGY, NUMBER_SERIES) 
VALUES(@ID, @MASK, @DESCRIPTION, @TYPE, @PREFIX, @SYMBOLOGY, @NUMBER_SERIES)
";

        public void DeleteAll()
        {
            using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();

                using (var command = new SqliteCommand("delete from BARCODEMASKTABLE", conn))
                {
                    command.ExecuteNonQuery();
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Returns at once for a null or empty list. Masks and segments live in separate tables
        /// written by separate repositories, so saving masks here leaves BARCODEMASKSEGMENTTABLE
        /// untouched.
        /// </summary>
        public void Save(List<ReplBarcodeMask> barcodeMasks)
        {
            if (barcodeMasks == null || barcodeMasks.Count == 0)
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
                        // ID, TYPE and SYMBOLOGY are bound as integers and the rest as text, and
                        // the same parameter objects are reused for each row with only their Value
                        // changing.
                        var paramId = new SqliteParameter("@ID", SqliteType.Integer);
                        var paramMask = new SqliteParameter("@MASK", SqliteType.Text);
                        var paramDescription = new SqliteParameter("@DESCRIPTION", SqliteType.Text);
                        var paramType = new SqliteParameter("@TYPE", SqliteType.Integer);
                        var paramPrefix = new SqliteParameter("@PREFIX", SqliteType.Text);
                        var paramSymbology = new SqliteParameter("@SYMBOLOGY", SqliteType.Integer);
                        var paramSeries = new SqliteParameter("@NUMBER_SERIES", SqliteType.Text);

                        command.Parameters.Add(paramId);
                        command.Parameters.Add(paramMask);
                        command.Parameters.Add(paramDescription);
                        command.Parameters.Add(paramType);
                        command.Parameters.Add(paramPrefix);
                        command.Parameters.Add(paramSymbology);
                        command.Parameters.Add(paramSeries);

                        command.Prepare();

                        foreach (var item in barcodeMasks)
                        {
                            if (item.IsDeleted)
                            {
                                Delete(item.Id, conn);
                                continue;
                            }

                            // The MASK column is filled from item.Mask and the TYPE column from item.MaskType.
                            paramId.Value = item.Id;
                            paramMask.Value = item.Mask;
                            paramDescription.Value = item.Description;
                            paramType.Value = item.MaskType;
                            paramPrefix.Value = item.Prefix;
                            paramSymbology.Value = item.Symbology;
                            paramSeries.Value = item.NumberSeries;

                            command.ExecuteNonQuery();
                        }
                        // Committing inside the command's using block keeps the command alive
                        // until the commit, and if the loop throws first, disposing the
                        // transaction rolls back the whole batch.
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
                // Id is an int, so the text holds only digits and maybe a minus sign; for Id 7 the
                // statement reads delete from BARCODEMASKTABLE where ID = '7', comparing the
                // column with a quoted literal.
                command.CommandText = $"delete from BARCODEMASKTABLE where ID = '{Id}'";
                command.ExecuteNonQuery();
            }
        }
    }
}
