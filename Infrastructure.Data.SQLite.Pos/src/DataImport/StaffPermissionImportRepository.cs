/*
 * Mirrors replicated staff permission records into the local STAFFPERMISSION table. Save applies a
 * whole batch in one transaction on its own connection: records flagged IsDeleted are removed by
 * id and staff id through the private Delete helper, and every other record is upserted by one
 * prepared INSERT OR REPLACE whose parameters are rebound for each record. DeleteAll empties the
 * table on a separate connection, so calling it before Save leaves only the saved batch.
 */
using System;
using System.Collections.Generic;
using MelriVik.Omni.Domain.DataModel.Base.Replication;
using Infrastructure.Data.SQLite.Pos.DB;
using Microsoft.Data.Sqlite;

namespace Infrastructure.Data.SQLite.Pos.DataImport
{        
    public class StaffPermissionImportRepository
    {
        /// <summary>
        /// SQLite's INSERT OR REPLACE removes any existing row that conflicts on a primary key or
        /// unique constraint before inserting, so importing the same record again overwrites it
        /// instead of failing.
        /// </summary>
        string sqlInsert = "INSERT OR REPLACE INTO STAFFPERMISSION(ID,STAFFID,TYPE,VALUE) VALUES (@ID,@STAFFID,@TYPE,@VALUE)";

        public void DeleteAll()
        {
            using (SqliteConnection conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();

                using (SqliteCommand cmd = new SqliteCommand("DELETE FROM STAFFPERMISSION", conn))
                {
                    cmd.ExecuteNonQuery();
                }

                conn.Close();
            }
        }

        public void Save(List<ReplStaffPermission> staffPermissions)
        {
            // A null or empty list returns before any connection is opened, leaving the table
            // untouched.
            if (staffPermissions == null || staffPermissions.Count == 0)
                return;

            using (SqliteConnection conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();

                using (var transaction = conn.BeginTransaction())
                {
                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = sqlInsert;
                        SqliteParameter ID = new SqliteParameter("@ID", SqliteType.Integer);
                        SqliteParameter STAFFID = new SqliteParameter("@STAFFID", SqliteType.Text);
                        SqliteParameter TYPE = new SqliteParameter("@TYPE", SqliteType.Integer);
                        SqliteParameter VALUE = new SqliteParameter("@VALUE", SqliteType.Text);
                        cmd.Parameters.Add(ID);
                        cmd.Parameters.Add(STAFFID);
                        cmd.Parameters.Add(TYPE);
                        cmd.Parameters.Add(VALUE);
                        // The statement is prepared once and reused for every record; all four
                        // values are reassigned on each pass, so nothing from an earlier record
                        // carries over.
                        cmd.Prepare();

                        // Records are applied in list order: for the same key, an upsert followed
                        // by a deletion leaves no row, while a deletion followed by an upsert
                        // leaves the row.
                        foreach (ReplStaffPermission permission in staffPermissions)
                        {
                            if (permission.IsDeleted == true)
                            {
                                Delete(permission.Id, permission.StaffId, conn);                                
                            }
                            else
                            {
                                ID.Value = permission.Id;
                                STAFFID.Value = permission.StaffId;
                                TYPE.Value = permission.Type;
                                VALUE.Value = permission.Value;

                                cmd.ExecuteNonQuery();
                            }
                        }

                        // If any statement throws before this point, disposing the uncommitted
                        // transaction rolls back the whole batch, deletions included.
                        transaction.Commit();
                    }
                }
                conn.Close();
            }
        }

        private void Delete(int Id, string staffId, SqliteConnection conn)
        {
            using (SqliteCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = "DELETE FROM STAFFPERMISSION WHERE ID=@ID AND STAFFID=@STAFFID";
                cmd.Parameters.AddWithValue("@ID", Id);
                // A null staff id is sent as an empty string, so it matches only rows whose
                // STAFFID is empty; the integer id needs no such guard.
                cmd.Parameters.AddWithValue("@STAFFID", staffId ?? string.Empty);
                cmd.ExecuteNonQuery();
            }
        }
    }
}
