/*
 * Applies replicated item-variant records to the local ITEMVARIANTREGISTRATION table. DeleteAll
 * empties the table. Save applies one batch: it opens a connection, starts a transaction, prepares
 * a single upsert command and walks the list. Entries flagged as deleted go to Delete on the same
 * connection, and the rest are upserted. Each call opens and closes its own connection, so the
 * class keeps no state between calls besides the SQL text.
 */
using System.Collections.Generic;
using Microsoft.Data.Sqlite;
using MelriVik.Omni.Domain.DataModel.Base.Replication;
using Infrastructure.Data.SQLite.Pos.DB;

namespace Infrastructure.Data.SQLite.Pos.DataImport
{
    /// <summary>
    /// Imports item variants into ITEMVARIANTREGISTRATION, keyed by item and variant.
    /// </summary>
    public class ItemVariantRegistrationImportRepository
    {
        /// <summary>
        /// INSERT OR REPLACE turns a row whose key already exists into a replacement, so replaying
        /// the same variant overwrites it instead of failing.
        /// </summary>
        string sqlInsert = @"
INSERT OR REPLACE INTO ITEMVARIANTREGISTRATION(ITEMID,VARIANTID,VARIANTDIMENSION1,VARIANTDIMENSION2,VARIANTDIMENSION3,VARIANTDIMENSION4,VARIANTDIMENSION5,VARIANTDIMENSION6) 
VALUES(@ITEMID,@VARIANTID,@VARIANTDIMENSION1,@VARIANTDIMENSION2,@VARIANTDIMENSION3,@VARIANTDIMENSION4,@VARIANTDIMENSION5,@VARIANTDIMENSION6)
";

        public void DeleteAll()
        {
            using (SqliteConnection conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();

                using (SqliteCommand comm = new SqliteCommand("delete from ITEMVARIANTREGISTRATION", conn))
                {
                    comm.ExecuteNonQuery();
                }

                conn.Close();
            }
        }

        public void Save(List<ReplItemVariantRegistration> variants)
        {
            // A null or empty batch returns before any connection is opened, so nothing is written
            // and no transaction starts.
            if (variants == null || variants.Count == 0)
                return;

            using (SqliteConnection conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                // If any statement throws, Commit is never reached and disposing the transaction
                // rolls the whole batch back, so a batch is applied all or nothing.
                using (SqliteTransaction transaction = conn.BeginTransaction())
                using (var commInsert = conn.CreateCommand())
                {
                    commInsert.CommandText = sqlInsert;
                    var paramItemId = new SqliteParameter("@ITEMID", SqliteType.Text);
                    var paramVariantId = new SqliteParameter("@VARIANTID", SqliteType.Text);
                    var paramDimension1 = new SqliteParameter("@VARIANTDIMENSION1", SqliteType.Text);
                    var paramDimension2 = new SqliteParameter("@VARIANTDIMENSION2", SqliteType.Text);
                    var paramDimension3 = new SqliteParameter("@VARIANTDIMENSION3", SqliteType.Text);
                    var paramDimension4 = new SqliteParameter("@VARIANTDIMENSION4", SqliteType.Text);
                    var paramDimension5 = new SqliteParameter("@VARIANTDIMENSION5", SqliteType.Text);
                    var paramDimension6 = new SqliteParameter("@VARIANTDIMENSION6", SqliteType.Text);

                    commInsert.Parameters.Add(paramItemId);
                    commInsert.Parameters.Add(paramVariantId);
                    commInsert.Parameters.Add(paramDimension1);
                    commInsert.Parameters.Add(paramDimension2);
                    commInsert.Parameters.Add(paramDimension3);
                    commInsert.Parameters.Add(paramDimension4);
                    commInsert.Parameters.Add(paramDimension5);
                    commInsert.Parameters.Add(paramDimension6);
                    // Parameters are created and attached once and the statement is prepared once;
                    // the loop only swaps values, so the SQL is not reparsed for each row.
                    commInsert.Prepare();

                    // Entries are applied in list order: a deleted entry followed by a live one
                    // with the same item and variant leaves the row present, while the reverse
                    // order removes it.
                    foreach (var variant in variants)
                    {
                        if (variant.IsDeleted)
                        {
                            Delete(variant.ItemId, variant.VariantId, conn);
                        }
                        else
                        {
                            paramItemId.Value = variant.ItemId;
                            paramVariantId.Value = variant.VariantId;
                            paramDimension1.Value = variant.VariantDimension1;
                            paramDimension2.Value = variant.VariantDimension2;
                            paramDimension3.Value = variant.VariantDimension3;
                            paramDimension4.Value = variant.VariantDimension4;
                            paramDimension5.Value = variant.VariantDimension5;
                            paramDimension6.Value = variant.VariantDimension6;
                            commInsert.ExecuteNonQuery();
                        }
                    }
                    transaction.Commit();
                }
                conn.Close();
            }
        }

        void Delete(string itemId, string variantId, SqliteConnection conn)
        {
            using (SqliteCommand comm = conn.CreateCommand())
            {
                comm.CommandText = "delete from ITEMVARIANTREGISTRATION where ITEMID = @ITEMID and VARIANTID = @VARIANTID";
                // A null key is sent as an empty string, so it matches only rows stored with an
                // empty key, never rows holding NULL.
                comm.Parameters.AddWithValue("@ITEMID", itemId ?? string.Empty);
                comm.Parameters.AddWithValue("@VARIANTID", variantId ?? string.Empty);
                comm.ExecuteNonQuery();
            }
        }
    }
}
