/*
 * Applies replicated product groups to the local PRODUCTGROUP table. DeleteAll wipes it. Save
 * upserts a batch with one prepared command inside one transaction. It removes groups flagged as
 * deleted by ID through Delete on the same connection.
 */
using System.Collections.Generic;
using Microsoft.Data.Sqlite;
using MelriVik.Omni.Domain.DataModel.Base.Replication;
using Infrastructure.Data.SQLite.Pos.DB;

namespace Infrastructure.Data.SQLite.Pos.DataImport
{
    /// <summary>
    /// Imports product groups into PRODUCTGROUP, keyed by ID.
    /// </summary>
    public class ProductGroupImportRepository
    {
        /// <summary>
        /// An incoming group whose ID already exists replaces the stored row, description and
        /// category included.
        /// </summary>
        string sqlInsert = @"
INSERT OR REPLACE INTO PRODUCTGROUP(ID,DESCRIPTION,ITEMCATEGORYID) 
VALUES(@ID,@DESCRIPTION,@ITEMCATEGORYID)
";

        public void DeleteAll()
        {
            using (SqliteConnection conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();

                using (SqliteCommand comm = new SqliteCommand("delete from PRODUCTGROUP", conn))
                {
                    comm.ExecuteNonQuery();
                }

                conn.Close();
            }
        }

        public void Save(List<ReplProductGroup> productGroups)
        {
            // Returns before opening a connection when there is nothing to save.
            if (productGroups == null || productGroups.Count == 0)
                return;

            using (SqliteConnection conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                // Without a Commit, which an exception would skip, disposing the transaction rolls
                // back every row of the batch.
                using (SqliteTransaction transaction = conn.BeginTransaction())
                using (var commInsert = conn.CreateCommand())
                {
                    commInsert.CommandText = sqlInsert;
                    var paramId = new SqliteParameter("@ID", SqliteType.Text);
                    var paramDescription = new SqliteParameter("@DESCRIPTION", SqliteType.Text);
                    var paramItemCategoryId = new SqliteParameter("@ITEMCATEGORYID", SqliteType.Text);

                    commInsert.Parameters.Add(paramId);
                    commInsert.Parameters.Add(paramDescription);
                    commInsert.Parameters.Add(paramItemCategoryId);
                    commInsert.Prepare();

                    // Entries apply in list order, so for two entries with ID G1 the second one
                    // decides whether G1 remains.
                    foreach (var productGroup in productGroups)
                    {
                        if (productGroup.IsDeleted)
                        {
                            Delete(productGroup.Id, conn);
                        }
                        else
                        {
                            paramId.Value = productGroup.Id;
                            paramDescription.Value = productGroup.Description;
                            paramItemCategoryId.Value = productGroup.ItemCategoryId;
                            // Each execute reuses the prepared statement with the values just
                            // assigned.
                            commInsert.ExecuteNonQuery();
                        }
                    }
                    transaction.Commit();
                }
                conn.Close();
            }
        }

        void Delete(string Id, SqliteConnection conn)
        {
            using (SqliteCommand comm = conn.CreateCommand())
            {
                comm.CommandText = "delete from PRODUCTGROUP where ID = @ID";
                // A null ID is matched as an empty string, so a group stored with NULL as its ID
                // is never deleted here.
                comm.Parameters.AddWithValue("@ID", Id ?? string.Empty);
                comm.ExecuteNonQuery();
            }
        }
    }
}
