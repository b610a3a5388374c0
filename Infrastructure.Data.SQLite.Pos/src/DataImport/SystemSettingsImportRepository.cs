/*
 * Stores replicated system settings as ID/VALUE pairs in the local SYSTEMSETTINGS table. DeleteAll
 * clears every setting except the one whose ID is TrialLicense. Save upserts a batch in one
 * transaction and removes records flagged as deleted.
 */
using System.Collections.Generic;
using Microsoft.Data.Sqlite;
using MelriVik.Omni.Domain.DataModel.Pos.Replication;
using Infrastructure.Data.SQLite.Pos.DB;
 
namespace Infrastructure.Data.SQLite.Pos.DataImport
{
    public class SystemSettingsImportRepository
    {
        private string sqlInsert = @"
INSERT OR REPLACE INTO SYSTEMSETTINGS(ID ,VALUE)  
VALUES(@ID, @VALUE)
";

        public void DeleteAll()
        {
            using(SqliteConnection conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                // The only value placed into the SQL by string.Format is the constant
                // TrialLicense. That row therefore survives a full clear, while every other ID is
                // removed.
                using (SqliteCommand command = new SqliteCommand(string.Format("delete from SYSTEMSETTINGS where ID <> '{0}'", "TrialLicense"), conn))
                {
                    command.ExecuteNonQuery();
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Returns at once for a null or empty list. Otherwise one prepared command and two reused
        /// parameters write the whole batch inside a single transaction.
        /// </summary>
        public void Save(List<ReplSystemSettings> settings)
        {
            if (settings == null || settings.Count == 0)
                return;

            using (SqliteConnection conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();

                using (SqliteTransaction transaction = conn.BeginTransaction())
                {
                    using (SqliteCommand command = conn.CreateCommand())
                    {
                        command.CommandText = sqlInsert;

                        var id = new SqliteParameter("@ID", SqliteType.Text);
                        var value = new SqliteParameter("@VALUE", SqliteType.Text);

                        command.Parameters.Add(id);
                        command.Parameters.Add(value);

                        command.Prepare();

                        foreach (var setting in settings)
                        {
                            // A deleted setting is removed by ID and not re-inserted. Entries are
                            // handled in list order, so a later entry for the same ID wins.
                            if (setting.IsDeleted)
                            {
                                Delete(setting.Id, conn);
                                continue;
                            }

                            id.Value = setting.Id;
                            value.Value = setting.Value;

                            command.ExecuteNonQuery();
                        }
                        // Commits only once the entire list has been processed, so a failure
                        // part-way leaves the table as it was.
                        transaction.Commit();
                    }
                }
                conn.Close();
            }                
        }

        /// <summary>
        /// Runs on the caller's connection so the removal belongs to the open batch. A null ID
        /// matches only a row whose ID is the empty string.
        /// </summary>
        private void Delete(string Id, SqliteConnection conn)
        {
            using (var command = conn.CreateCommand())
            {
                command.CommandText = "delete from SYSTEMSETTINGS where ID = @ID";
                command.Parameters.AddWithValue("@ID", Id ?? string.Empty);
                command.ExecuteNonQuery();
            }
        }
    }
}
