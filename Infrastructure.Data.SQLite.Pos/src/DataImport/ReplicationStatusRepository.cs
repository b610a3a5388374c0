/*
 * Records how far replication of each table has got and reads it back. Save upserts the table's
 * row with its keys, counts, state and a timestamp. GetLastKey returns the stored keys through its
 * ref parameters. GetLastUpdatingTableStatus formats the row with the latest timestamp as progress
 * text. Each method opens its own connection and runs one statement without a transaction.
 */
using System;
using Microsoft.Data.Sqlite;
using Infrastructure.Data.SQLite.Pos.DB;

namespace Infrastructure.Data.SQLite.Pos.DataImport
{
    /// <summary>
    /// Keeps the replication position of each table in REPLICATIONSTATUS, one row per table.
    /// </summary>
    public class ReplicationStatusRepository
    {
        string sqlInsert = @"
INSERT OR REPLACE INTO REPLICATIONSTATUS(TABLENAME,ACTION,STATE,LASTKEY,MAXKEY,RECORDCOUNT,TOTALCOUNT,LASTROWUPDATED,THREADID,MODIFIEDDATE) 
VALUES(@TABLENAME,@ACTION,@STATE,@LASTKEY,@MAXKEY,@RECORDCOUNT,@TOTALCOUNT,@LASTROWUPDATED,@THREADID,@MODIFIEDDATE)
";

        /// <summary>
        /// Leaves both keys as they are when the table has no row yet.
        /// </summary>
        public void GetLastKey(string tableName, ref string lastKey, ref string maxKey)
        {
            using (SqliteConnection conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (SqliteCommand comm = conn.CreateCommand())
                {
                    comm.CommandText = "select LASTKEY, MAXKEY from REPLICATIONSTATUS where TABLENAME = @TABLENAME";
                    comm.Parameters.AddWithValue("@TABLENAME", tableName);
                    using (SqliteDataReader reader = comm.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            lastKey = reader.GetString(0);
                            maxKey = reader.GetString(1);
                        }
                    }
                }
                conn.Close();
            }
        }

        /// <summary>
        /// State P while records remain and U once the table is up to date.
        /// </summary>
        public void Save(string tableName, bool isFullReplication, string lastKey, string maxKey, int recordCount, int totalCount, string threadId, bool isFinal)
        {
            // Each save is a single upsert on its own connection, replacing the table's previous
            // row.
            using (SqliteConnection conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (SqliteCommand comm = conn.CreateCommand())
                {
                    comm.CommandText = sqlInsert;
                    comm.Parameters.AddWithValue("@TABLENAME", tableName);
                    // Full and Delta record the kind of run. The state letter and LASTROWUPDATED
                    // both follow isFinal, so a final save of a full run stores Full, U and 1, and
                    // a middle batch stores Full, P and 0.
                    comm.Parameters.AddWithValue("@ACTION", isFullReplication ? "Full" : "Delta");
                    comm.Parameters.AddWithValue("@STATE", isFinal ? "U" : "P");
                    // Null keys and thread ID are stored as empty strings, so GetLastKey later
                    // reads empty text rather than NULL for them.
                    comm.Parameters.AddWithValue("@LASTKEY", lastKey ?? string.Empty);
                    comm.Parameters.AddWithValue("@MAXKEY", maxKey ?? string.Empty);
                    comm.Parameters.AddWithValue("@RECORDCOUNT", recordCount);
                    comm.Parameters.AddWithValue("@TOTALCOUNT", totalCount);
                    comm.Parameters.AddWithValue("@LASTROWUPDATED", isFinal ? 1 : 0);
                    comm.Parameters.AddWithValue("@THREADID", threadId ?? string.Empty);
                    // The local time of the save is what GetLastUpdatingTableStatus sorts by to
                    // pick the latest row.
                    comm.Parameters.AddWithValue("@MODIFIEDDATE", DateTime.Now);
                    comm.ExecuteNonQuery();
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Text for the table saved last, e.g. "Item 200/2500"; empty before any table is saved.
        /// </summary>
        public string GetLastUpdatingTableStatus(int batchSize)
        {
            using (SqliteConnection conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                // Only the single most recently modified row is read, whichever table it belongs
                // to.
                using (SqliteCommand comm = new SqliteCommand("select TABLENAME, RECORDCOUNT, TOTALCOUNT from REPLICATIONSTATUS order by MODIFIEDDATE desc limit 1", conn))
                using (SqliteDataReader reader = comm.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        // For TABLENAME Price, RECORDCOUNT 50 and TOTALCOUNT 800 this gives "Price
                        // 50/800"; returning here still closes the connection through the using
                        // blocks.
                        return string.Format("{0} {1}/{2}", reader.GetString(0), reader.GetInt32(1), reader.GetInt32(2));
                    }
                }
                conn.Close();
            }
            // Reached only when the table has no rows.
            return string.Empty;
        }
    }
}
