using System;
using System.IO;
using Microsoft.Data.Sqlite;
using Infrastructure.Data.SQLite.Pos.DB.Scripts.ClearDB;

namespace Infrastructure.Data.SQLite.Pos.DB
{
    /// <summary>
    /// Contains a number of methods and properties to help you work with Database files and Connections
    /// </summary>
    public class SqliteHelper
    {
        /// <summary>
        /// Name of database file
        /// </summary>
        public const string DbName = "MelriVikMobilePos.db3";

        // This is for creating the connection string
        private static string connectionString;

        /// <summary>
        /// Cached copy of the file path, refreshed only by UpdateConnectionString.
        /// </summary>
        private static string pathToDatabase;

        private static string customPath;
        public static string CustomPath
        {
            get
            {
                return SqliteHelper.customPath;
            }
            set
            {
                SqliteHelper.customPath = value;
                // Setting the path rebuilds both the cached path and the connection string. Null
                // or empty falls back to the app data directory.
                UpdateConnectionString();
            }
        }

        /// <summary>
        /// Initializes static members of the <see cref="SqliteHelper" /> class.
        /// </summary>
        static SqliteHelper()
        {
            connectionString = string.Empty;
            pathToDatabase = string.Empty;
            // CustomPath is still null here, so the defaults point at AppDataDirectory.
            UpdateConnectionString();
        }

        // Get the path to the Sqlite file
        public static string DatabaseFilePath
        {
            get
            {
                // With CustomPath "/data/pos" the result is "/data/pos/MelriVikMobilePos.db3".
                string targetDir = !string.IsNullOrEmpty(CustomPath) ? CustomPath : Microsoft.Maui.Storage.FileSystem.AppDataDirectory;

                return Path.Combine(targetDir, DbName);
            }
        }

        /// <summary>
        /// Called when the object state - specifically the path - has changed
        /// </summary>
        private static void UpdateConnectionString()
        {
            pathToDatabase = DatabaseFilePath;
            // With that path this gives "Data Source=/data/pos/MelriVikMobilePos.db3;".
            connectionString = string.Format("Data Source={0};", DatabaseFilePath);
        }
       

        /// <summary>
        /// Returns the path to the database file
        /// </summary>
        /// <returns>The path to the Database file</returns>
        public static string PathToDatabase()
        {
            return pathToDatabase;
        }

        /// <summary>
        /// Returns the template for Sqlite connection strings
        /// </summary>
        /// <returns>The template for sqlite connection strings</returns>
        public static string DatabaseConnectionString()
        {
            return connectionString;
        }           
   
        /// <summary>
        /// Creates a Database Connection.
        /// </summary>
        /// <returns>Database Connection</returns>
        public static SqliteConnection DatabaseConnection()
        {
            // Returned open; the caller owns it and must close and dispose it, for example through
            // CloseDBConnection.
            var conn = new SqliteConnection(connectionString);
            conn.Open();            
            return conn;
        }

        /// <summary>
        /// Closes a Database Connection.
        /// </summary>
        public static void CloseDBConnection(SqliteConnection connection)
        {
            if (connection != null)
            {
                connection.Close();
                connection.Dispose();
                connection = null;
            }
        }

        internal static bool DatabaseExists()
        {
            // Checks the path from the last update, not a freshly computed one.
            return File.Exists(pathToDatabase);
        }

        internal static void DeleteDatabase()
        {
            using (SqliteConnection conn = new SqliteConnection(DatabaseConnectionString()))
            {
                conn.Open();
                // Runs the ClearTables script on the current file. The file itself is not removed.
                SqliteCommand command = new SqliteCommand(ClearTables.SqlStatements(), conn);
                command.ExecuteNonQuery();
                command.Dispose();
                conn.Close();
            }
        }

        /// <summary>
        /// A bool is returned as is, and null or DBNull gives false. "1" or "true" in any case
        /// gives true; an integer 1 also works through ToString. Anything else, or any exception,
        /// gives false.
        /// </summary>
        internal static bool ToBool(object value)
        {
            try
            {
                if (value is bool)
                    return Convert.ToBoolean(value);

                if (value == null || value == DBNull.Value)
                    return false;

                return value.ToString() == "1" || string.Compare(value.ToString(), "true", StringComparison.InvariantCultureIgnoreCase) == 0;
            }
            catch
            {
                return false;
            }
        }
    }
}
