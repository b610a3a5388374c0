/*
 * Writes replicated hierarchy records into the local SQLite HIERARCHY table, where CODE takes the
 * record's Id. Save applies a batch in list order in one transaction, inserting or replacing each
 * record with one prepared command. Records flagged as deleted go to Delete on the same
 * connection. Commit runs once after the loop, so a failure leaves the table unchanged. DeleteAll
 * clears the table on its own connection.
 */
using System.Collections.Generic;
using Microsoft.Data.Sqlite;
using MelriVik.Omni.Domain.DataModel.Base.Replication;
using Infrastructure.Data.SQLite.Pos.DB;

namespace Infrastructure.Data.SQLite.Pos.DataImport
{
    public class HierarchyImportRepository
    {
        /// <summary>
        /// INSERT OR REPLACE overwrites a row that conflicts with a unique or primary-key
        /// constraint of HIERARCHY, as defined by the schema.
        /// </summary>
        private string sqlInsertHierarchy = @"INSERT OR REPLACE INTO HIERARCHY(CODE, DESCRIPTION, HIERARCHYTYPE) VALUES(@CODE, @DESCRIPTION, @HIERARCHYTYPE)";
        private string sqlDeleteHeirarchy = "DELETE from HIERARCHY where CODE = @CODE";
        private string sqlDeleteAllHierarchy = "DELETE from HIERARCHY";

        public void DeleteAll()
        {
            using (SqliteConnection dbcon = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                dbcon.Open();
                using (SqliteCommand cmd = new SqliteCommand(sqlDeleteAllHierarchy, dbcon))
                {
                    cmd.ExecuteNonQuery();
                }
                dbcon.Close();
            }
        }

        public void Save(List<ReplHierarchy> hierarchies)
        {
            if (hierarchies == null || hierarchies.Count == 0)
                return;

            //Inserting the entries in database          
            using (SqliteConnection dbcon = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                dbcon.Open();
                using (SqliteTransaction transaction = dbcon.BeginTransaction())
                {
                    using (SqliteCommand cmd = dbcon.CreateCommand())
                    {
                        cmd.CommandText = sqlInsertHierarchy;

                        var prCode = new SqliteParameter("@CODE", SqliteType.Text);
                        var prDescription = new SqliteParameter("@DESCRIPTION", SqliteType.Text);
                        var prHierarchyType = new SqliteParameter("@HIERARCHYTYPE", SqliteType.Integer);
                       
                        cmd.Parameters.Add(prCode);
                        cmd.Parameters.Add(prDescription);
                        cmd.Parameters.Add(prHierarchyType);
                       
                        cmd.Prepare();
                        foreach (var hierarchy in hierarchies)
                        {
                            if (hierarchy.IsDeleted)
                            {
                                Delete(hierarchy, dbcon);
                                continue;
                            }

                            prCode.Value = hierarchy.Id;
                            // A null description is stored as an empty string, while Id and Type
                            // are bound unchanged.
                            prDescription.Value = hierarchy.Description ?? string.Empty;
                            prHierarchyType.Value = hierarchy.Type;
                            
                            cmd.ExecuteNonQuery();
                        }

                        transaction.Commit();
                    }
                }
                dbcon.Close();
            }
        }

        /// <summary>
        /// Builds, prepares and runs a fresh command for each deleted record, on the caller's
        /// connection so it takes part in the Save transaction. It removes every row whose CODE
        /// equals the record's Id.
        /// </summary>
        private void Delete(ReplHierarchy hierarchy, SqliteConnection conn)
        {
            using (SqliteCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = sqlDeleteHeirarchy;
                var prCode = new SqliteParameter("@CODE", SqliteType.Text);
                cmd.Parameters.Add(prCode);

                cmd.Prepare();
                prCode.Value = hierarchy.Id;
                cmd.ExecuteNonQuery();
            }
        }        
    }
}
