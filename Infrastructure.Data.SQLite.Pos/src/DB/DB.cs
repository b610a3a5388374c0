using Microsoft.Data.Sqlite;

namespace Infrastructure.Data.SQLite.Pos.DB
{
    /// <summary>
    /// Creates the local database.
    /// </summary>
    public static class DB
    {
        /// <summary>
        /// Runs the schema script. A non-empty path is the folder that holds the database file;
        /// empty keeps the current one.
        /// </summary>
        public static void CreateTables(string path)
        {
            if (!string.IsNullOrEmpty(path))
            {
                SqliteHelper.CustomPath = path;
            }

            using (SqliteConnection conn = SqliteHelper.DatabaseConnection())
            {
                using (SqliteCommand command = new SqliteCommand(Scripts.CreateDB.CreateTables.SqlStatements(), conn))
                {
                    command.ExecuteNonQuery();
                }
                conn.Close();
            }
        }
    }
}
