/*
 * Applies replicated PLU menu entries to the local PLU table. DeleteAll empties it. Save runs a
 * batch in one transaction with one prepared upsert. It sends entries flagged as deleted to Delete
 * on the same connection and upserts the others, in list order.
 */
using System.Collections.Generic;
using Microsoft.Data.Sqlite;
using MelriVik.Omni.Domain.DataModel.Pos.Replication;
using Infrastructure.Data.SQLite.Pos.DB;

namespace Infrastructure.Data.SQLite.Pos.DataImport
{
    /// <summary>
    /// Imports the PLU menu into PLU, keyed by store, page and position on the page.
    /// </summary>
    public class PluImportRepository
    {
        /// <summary>
        /// A row already holding the same store, page and position is replaced, so a new item
        /// placed on an occupied slot overwrites the old one.
        /// </summary>
        string sqlInsert = @"
INSERT OR REPLACE INTO PLU(STOREID,PAGEID,PAGEINDEX,ITEMID,DESCRIPTION,ITEMIMAGE) 
VALUES(@STOREID,@PAGEID,@PAGEINDEX,@ITEMID,@DESCRIPTION,@ITEMIMAGE)
";

        public void DeleteAll()
        {
            using (SqliteConnection conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();

                using (SqliteCommand comm = new SqliteCommand("delete from PLU", conn))
                {
                    comm.ExecuteNonQuery();
                }

                conn.Close();
            }
        }

        public void Save(List<ReplPlu> plus)
        {
            // Nothing is opened for a null or empty list.
            if (plus == null || plus.Count == 0)
                return;

            using (SqliteConnection conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                // Commit comes only after every entry succeeds; an exception disposes the
                // transaction uncommitted and the batch is rolled back.
                using (SqliteTransaction transaction = conn.BeginTransaction())
                using (var commInsert = conn.CreateCommand())
                {
                    commInsert.CommandText = sqlInsert;
                    var paramStoreId = new SqliteParameter("@STOREID", SqliteType.Text);
                    // Page and position are bound as integers, unlike the text key columns.
                    var paramPageId = new SqliteParameter("@PAGEID", SqliteType.Integer);
                    var paramPageIndex = new SqliteParameter("@PAGEINDEX", SqliteType.Integer);
                    var paramItemId = new SqliteParameter("@ITEMID", SqliteType.Text);
                    var paramDescription = new SqliteParameter("@DESCRIPTION", SqliteType.Text);
                    var paramItemImage = new SqliteParameter("@ITEMIMAGE", SqliteType.Text);

                    commInsert.Parameters.Add(paramStoreId);
                    commInsert.Parameters.Add(paramPageId);
                    commInsert.Parameters.Add(paramPageIndex);
                    commInsert.Parameters.Add(paramItemId);
                    commInsert.Parameters.Add(paramDescription);
                    commInsert.Parameters.Add(paramItemImage);
                    commInsert.Prepare();

                    // Order matters when the same slot appears twice: the later entry decides
                    // whether the slot ends up filled or empty.
                    foreach (var plu in plus)
                    {
                        if (plu.IsDeleted)
                        {
                            Delete(plu, conn);
                        }
                        else
                        {
                            paramStoreId.Value = plu.StoreId;
                            paramPageId.Value = plu.PageId;
                            paramPageIndex.Value = plu.PageIndex;
                            paramItemId.Value = plu.ItemId;
                            paramDescription.Value = plu.Description;
                            paramItemImage.Value = plu.ItemImage;
                            commInsert.ExecuteNonQuery();
                        }
                    }
                    transaction.Commit();
                }
                conn.Close();
            }
        }

        void Delete(ReplPlu plu, SqliteConnection conn)
        {
            using (SqliteCommand comm = conn.CreateCommand())
            {
                // ITEMID is not part of the match, so a deleted entry clears whatever item sits at
                // that slot; for store S1, page 2, index 5 the row at that slot is removed
                // regardless of its item.
                comm.CommandText = "delete from PLU where STOREID = @STOREID and PAGEID = @PAGEID and PAGEINDEX = @PAGEINDEX";
                // A null store ID becomes an empty string and so only matches rows saved with an
                // empty store ID.
                comm.Parameters.AddWithValue("@STOREID", plu.StoreId ?? string.Empty);
                comm.Parameters.AddWithValue("@PAGEID", plu.PageId);
                comm.Parameters.AddWithValue("@PAGEINDEX", plu.PageIndex);
                comm.ExecuteNonQuery();
            }
        }
    }
}
