/*
 * Loads replicated item categories into ITEMCATEGORY, a table of an ID and a description. Save
 * upserts or deletes each record in list order within one transaction, and DeleteAll empties the
 * table outside any transaction.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Data.Sqlite;
using MelriVik.Omni.Domain.DataModel.Base.Replication;
using Infrastructure.Data.SQLite.Pos.DB;

namespace Infrastructure.Data.SQLite.Pos.DataImport
{
    public class ItemCategoriesImportRepository
    {
        /// <summary>
        /// A category that conflicts with an existing row on a unique key replaces that row, so
        /// sending it again updates its description.
        /// </summary>
        string sqlInsert = @"
INSERT OR REPLACE INTO ITEMCATEGORY(ID,DESCRIPTION) 
VALUES(@ID,@DESCRIPTION)
";

        public void DeleteAll()
        {
            using (SqliteConnection conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();

                using (SqliteCommand comm = new SqliteCommand("delete from ITEMCATEGORY", conn))
                {
                    comm.ExecuteNonQuery();
                }

                conn.Close();
            }
        }

        public void Save(List<ReplItemCategory> itemCategories)
        {
            // Nothing is opened or written for a null or empty list.
            if (itemCategories == null || itemCategories.Count == 0)
                return;

            using (SqliteConnection conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                // If a statement throws, the transaction is disposed without Commit and the whole
                // batch is undone.
                using (SqliteTransaction transaction = conn.BeginTransaction())
                using (var commInsert = conn.CreateCommand())
                {
                    commInsert.CommandText = sqlInsert;
                    var paramId = new SqliteParameter("@ID", SqliteType.Text);
                    var paramDescription = new SqliteParameter("@DESCRIPTION", SqliteType.Text);

                    commInsert.Parameters.Add(paramId);
                    commInsert.Parameters.Add(paramDescription);
                    commInsert.Prepare();

                    foreach (var itemCategory in itemCategories)
                    {
                        if (itemCategory.IsDeleted)
                        {
                            // Only the Id is used to delete; the rest of a deleted record is
                            // ignored.
                            Delete(itemCategory.Id, conn);
                        }
                        else
                        {
                            paramId.Value = itemCategory.Id;
                            paramDescription.Value = itemCategory.Description;
                            commInsert.ExecuteNonQuery();
                        }
                    }
                    transaction.Commit();
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Uses an unprepared AddWithValue command on Save's connection. A null Id is bound as an
        /// empty string, so it can only match a row whose ID is empty.
        /// </summary>
        void Delete(string Id, SqliteConnection conn)
        {
            using (SqliteCommand comm = conn.CreateCommand())
            {
                comm.CommandText = "delete from ITEMCATEGORY where ID = @ID";
                comm.Parameters.AddWithValue("@ID", Id ?? string.Empty);
                comm.ExecuteNonQuery();
            }
        }
    }
}
