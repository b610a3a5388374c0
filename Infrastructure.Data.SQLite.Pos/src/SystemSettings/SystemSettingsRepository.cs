/*
 * Stores string settings keyed by ID in SYSTEMSETTINGS: Save writes a value and
 * GetSystemSettingValueById reads one back. Each call uses its own Connection and wraps any
 * failure in a POSSQLException, using SaveSettingsError for writes and GenericError for reads.
 */
using Infrastructure.Data.SQLite.Pos.DB;
using MelriVik.Omni.Domain.Services.Pos.SystemSettings;
using Microsoft.Data.Sqlite;

namespace Infrastructure.Data.SQLite.Pos.SystemSettings
{
    /// <summary>
    /// Reads and writes ID/VALUE pairs in SYSTEMSETTINGS.
    /// </summary>
    public class SystemSettingsRepository : ISystemSettingsRepository
    {
        public void Save(string id, string value)
        {
            try
            {
                // When ID is a unique key, INSERT OR REPLACE overwrites the existing value instead
                // of failing on a second save of the same id.
                using (Connection conn = new Connection())
                using (SqliteCommand cmd = conn.CreateCommand("INSERT OR REPLACE INTO SYSTEMSETTINGS(ID,VALUE) VALUES(@ID,@VALUE)"))
                {
                    cmd.Parameters.Add(new SqliteParameter("@ID", SqliteType.Text) { Value = id });
                    // A null value is stored as an empty string, so a later read cannot tell null
                    // from empty.
                    cmd.Parameters.Add(new SqliteParameter("@VALUE", SqliteType.Text) { Value = value ?? string.Empty });
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                throw new POSSQLException(SQLStatusCode.SaveSettingsError, ex);
            }
        }

        /// <summary>
        /// An unknown id gives an empty string.
        /// </summary>
        public string GetSystemSettingValueById(string id)
        {
            try
            {
                using (Connection conn = new Connection())
                using (SqliteCommand cmd = conn.CreateCommand("select VALUE from SYSTEMSETTINGS where ID=@ID"))
                {
                    cmd.Parameters.Add(new SqliteParameter("@ID", SqliteType.Text) { Value = id });
                    // ExecuteScalar gives null for an unknown id, and as string also turns a
                    // non-text value into null. Both cases end as an empty string.
                    return cmd.ExecuteScalar() as string ?? string.Empty;
                }
            }
            catch (Exception ex)
            {
                throw new POSSQLException(SQLStatusCode.GenericError, ex);
            }
        }
    }
}
