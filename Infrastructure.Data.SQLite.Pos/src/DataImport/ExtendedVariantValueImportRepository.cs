/*
 * Writes replicated extended variant values into the local SQLite EXTENDEDVARIANTVALUES table.
 * Save runs the batch in one transaction with one prepared INSERT OR REPLACE command that is
 * rebound for each record. Records flagged as deleted go to Delete, which removes rows by item,
 * dimension, code and value on the same connection. Nothing is kept unless the loop finishes and
 * Commit runs; DeleteAll clears the table on its own connection.
 */
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.Sqlite;
using MelriVik.Omni.Domain.DataModel.Base.Replication;
using Infrastructure.Data.SQLite.Pos.DB;

namespace Infrastructure.Data.SQLite.Pos.DataImport
{
    public class ExtendedVariantValueImportRepository
    {
        /// <summary>
        /// On a conflict with a unique or primary-key constraint of the table, SQLite replaces the
        /// existing row; the constraint itself is defined by the schema.
        /// </summary>
        private string sqlInsert =
@"
INSERT OR REPLACE INTO EXTENDEDVARIANTVALUES(ITEMID, 
        DIMENSION,CODE ,VALUE,LOGICALORDER,ISDELETED) 
VALUES(@ITEMID,@DIMENSION,@CODE,@VALUE,@LOGICALORDER,@ISDELETED)
";

        public void DeleteAll()
        {
            using (SqliteConnection dbcon = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                dbcon.Open();
                using (SqliteCommand cmd = new SqliteCommand("delete from EXTENDEDVARIANTVALUES", dbcon))
                {
                    cmd.ExecuteNonQuery();
                }
                dbcon.Close();
            }         
        }

        /// <summary>
        /// A null or empty list returns before a connection is opened. Otherwise records are
        /// applied in list order, so a delete followed by an insert of the same value leaves it
        /// present, and the reverse leaves it removed.
        /// </summary>
        public void Save(List<ReplExtendedVariantValue> extendedVariantValues)
        {
            if (extendedVariantValues == null || extendedVariantValues.Count == 0)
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

                        var prItemId = new SqliteParameter("@ITEMID", SqliteType.Text);
                        var prDimensions = new SqliteParameter("@DIMENSION", SqliteType.Text);
                        var prCode = new SqliteParameter("@CODE", SqliteType.Text);
                        var prValue = new SqliteParameter("@VALUE", SqliteType.Text);
                        var prLogicalOrder = new SqliteParameter("@LOGICALORDER", SqliteType.Integer);
                        var prIsDeleted = new SqliteParameter("@ISDELETED", DbType.Int16);
                       
                        cmd.Parameters.Add(prItemId);
                        cmd.Parameters.Add(prDimensions);
                        cmd.Parameters.Add(prCode);
                        cmd.Parameters.Add(prValue);
                        cmd.Parameters.Add(prLogicalOrder);
                        cmd.Parameters.Add(prIsDeleted);
                       
                        cmd.Prepare();
                        foreach (var extendedVariantValue in extendedVariantValues)
                        {
                            if (extendedVariantValue.IsDeleted)
                            {
                                Delete(extendedVariantValue.ItemId, extendedVariantValue.Dimensions, extendedVariantValue.Code, extendedVariantValue.Value, dbcon);
                                continue;
                            }
                            prItemId.Value = extendedVariantValue.ItemId;
                            // The record's Dimensions property feeds the DIMENSION column; Delete
                            // receives the same property for the same column.
                            prDimensions.Value = extendedVariantValue.Dimensions;
                            prCode.Value = extendedVariantValue.Code;
                            prValue.Value = extendedVariantValue.Value;
                            prLogicalOrder.Value = extendedVariantValue.LogicalOrder;
                            // Only records with IsDeleted false reach this line, so ISDELETED is
                            // always written with the false value.
                            prIsDeleted.Value = extendedVariantValue.IsDeleted;
                            
                            cmd.ExecuteNonQuery();
                        }

                        transaction.Commit();
                    }
                }
                dbcon.Close();
            }
        }

        /// <summary>
        /// Removes rows matching all four of item, dimension, code and value, on the caller's
        /// connection inside the Save transaction. LOGICALORDER is not compared, so rows that
        /// differ only in order are all removed.
        /// </summary>
        private void Delete(string itemId, string Dimension, string Code, string Value, SqliteConnection conn)
        {
            using (SqliteCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = "delete from EXTENDEDVARIANTVALUES where ITEMID = @ITEMID AND DIMENSION=@DIMENSION AND CODE  = @CODE AND VALUE  = @VALUE ";
                // Null arguments become empty strings so each parameter has a value; a null then
                // only matches rows holding an empty string.
                cmd.Parameters.AddWithValue("@ITEMID", itemId ?? string.Empty);
                cmd.Parameters.AddWithValue("@DIMENSION", Dimension ?? string.Empty);
                cmd.Parameters.AddWithValue("@CODE", Code ?? string.Empty);
                cmd.Parameters.AddWithValue("@VALUE", Value ?? string.Empty);
                cmd.ExecuteNonQuery();
            }
        }
    }
}
