/*
 * Mirrors replicated staff-to-store links into the local STAFFSTORELINK table, where each row
 * pairs a store id and a staff id with a default hosp type value. Save applies a batch in one
 * transaction: links flagged IsDeleted are removed by their store and staff pair through Delete,
 * and the rest are upserted by a prepared INSERT OR REPLACE that is reused for every link.
 * DeleteAll clears the table on its own connection.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Data.Sqlite;
using MelriVik.Omni.Domain.DataModel.Pos.Replication;

namespace Infrastructure.Data.SQLite.Pos.DataImport
{        
    public class StaffStoreLinkImportRepository
    {
        /// <summary>
        /// INSERT OR REPLACE makes a repeated import of a link overwrite the stored row when it
        /// conflicts on a primary key or unique constraint.
        /// </summary>
        string sqlInsert =
        @"
INSERT OR REPLACE INTO STAFFSTORELINK(
        STOREID,
        STAFFID,
        DEFAULTHOSPTYPE) 
VALUES( @STOREID,
        @STAFFID,
        @DEFAULTHOSPTYPE)
";

        public void DeleteAll()
        {
            using (SqliteConnection conn = new SqliteConnection(DB.SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();

                using (SqliteCommand cmd = new SqliteCommand("delete from STAFFSTORELINK", conn))
                {
                    cmd.ExecuteNonQuery();
                }

                conn.Close();
            }
        }

        public void Save(List<ReplStaffStoreLink> staffStoreLinks)
        {
            // An empty or null batch returns without opening a connection.
            if (staffStoreLinks == null || staffStoreLinks.Count == 0)
                return;

            using (SqliteConnection conn = new SqliteConnection(DB.SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();

                using (var transaction = conn.BeginTransaction())
                {
                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = sqlInsert;
                        SqliteParameter StoreId = new SqliteParameter("@STOREID", SqliteType.Text);
                        SqliteParameter StaffId = new SqliteParameter("@STAFFID", SqliteType.Text);
                        SqliteParameter DefaultHospType = new SqliteParameter("@DEFAULTHOSPTYPE", SqliteType.Text);

                        cmd.Parameters.Add(StoreId);
                        cmd.Parameters.Add(StaffId);
                        cmd.Parameters.Add(DefaultHospType);
                        // Preparing once and changing only the three parameter values per link
                        // avoids recompiling the statement for each row; every value is reassigned
                        // on each pass.
                        cmd.Prepare();

                        foreach (ReplStaffStoreLink link in staffStoreLinks)
                        {
                            if (link.IsDeleted == true)
                            {
                                Delete(link.StoreId, link.StaffId, conn);
                            }
                            else
                            {
                                StoreId.Value = link.StoreId;
                                StaffId.Value = link.StaffId;
                                DefaultHospType.Value = link.DefaultHospType;

                                cmd.ExecuteNonQuery();
                            }
                        }

                        // Nothing is kept unless the loop finishes; an exception skips Commit and
                        // disposing the transaction rolls the batch back.
                        transaction.Commit();
                    }
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Both keys must match, and null keys become empty strings: a null store id with staff id
        /// S1 deletes only a row whose STOREID is empty and whose STAFFID is S1.
        /// </summary>
        private void Delete(string storeId, string staffId, SqliteConnection conn)
        {
            using (SqliteCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = "delete from STAFFSTORELINK where STOREID= @STOREID and STAFFID= @STAFFID";
                cmd.Parameters.AddWithValue("@STOREID", storeId ?? string.Empty);
                cmd.Parameters.AddWithValue("@STAFFID", staffId ?? string.Empty);
                cmd.ExecuteNonQuery();
            }
        }
    }
}
