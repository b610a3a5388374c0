/*
 * Writes log entries to LOGTABLE and reads them back filtered by level and type. Each call opens
 * and disposes its own Connection. Any exception is rethrown as a POSSQLException carrying
 * Log_SaveError or Log_GetError, so callers see a single exception type. Save does not write the
 * entry's Id, while Get fills Id from the ID column.
 */
using System.Data;
using Infrastructure.Data.SQLite.Pos.DB;
using MelriVik.Omni.Domain.DataModel.Pos.Log;
using MelriVik.Omni.Domain.Services.Pos.Log;
using Microsoft.Data.Sqlite;

namespace Infrastructure.Data.SQLite.Pos.Log
{
    /// <summary>
    /// Keeps the app's log in LOGTABLE.
    /// </summary>
    public class LogRepository : ILogRepository
    {
        public void Save(MelriVik.Omni.Domain.DataModel.Pos.Log.Log log)
        {
            try
            {
                using (Connection conn = new Connection())
                using (SqliteCommand cmd = conn.CreateCommand("INSERT INTO LOGTABLE(LOGLEVEL,LOGTYPE,MESSAGE,STACKTRACE,CREATEDATE) VALUES(@LOGLEVEL,@LOGTYPE,@MESSAGE,@STACKTRACE,@CREATEDATE)"))
                {
                    cmd.Parameters.Add(new SqliteParameter("@LOGLEVEL", SqliteType.Integer) { Value = (int)log.LogLevel });
                    cmd.Parameters.Add(new SqliteParameter("@LOGTYPE", SqliteType.Integer) { Value = (int)log.LogType });
                    // A missing message or stack trace is stored as NULL through DBNull.Value. Get
                    // reads both back with as string, so null comes back as null.
                    cmd.Parameters.Add(new SqliteParameter("@MESSAGE", SqliteType.Text) { Value = (object)log.Message ?? DBNull.Value });
                    cmd.Parameters.Add(new SqliteParameter("@STACKTRACE", SqliteType.Text) { Value = (object)log.Stacktrace ?? DBNull.Value });
                    // The time stamp is bound as DbType.DateTime, and Get reads it back with
                    // GetDateTime.
                    cmd.Parameters.Add(new SqliteParameter("@CREATEDATE", DbType.DateTime) { Value = log.TimeStamp });
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                throw new POSSQLException(SQLStatusCode.Log_SaveError, ex);
            }
        }

        /// <summary>
        /// Newest first. LogLevel.All takes every level and LogType.WriteToSessionAndDevice every
        /// type.
        /// </summary>
        public List<MelriVik.Omni.Domain.DataModel.Pos.Log.Log> Get(LogLevel logLevel, LogType logType)
        {
            try
            {
                var logs = new List<MelriVik.Omni.Domain.DataModel.Pos.Log.Log>();
                // Each filter compares the parameter with a sentinel. When logLevel equals
                // LogLevel.All, the first clause is true for every row; otherwise only rows whose
                // LOGLEVEL equals @LOGLEVEL pass. The type filter works the same way with
                // WriteToSessionAndDevice. Ordering by ID descending gives newest first, as long
                // as ID grows with each insert.
                using (Connection conn = new Connection())
                using (SqliteCommand cmd = conn.CreateCommand("select * from LOGTABLE where (@LOGLEVEL = @ALL or LOGLEVEL = @LOGLEVEL) and (@LOGTYPE = @ANYTYPE or LOGTYPE = @LOGTYPE) order by ID desc"))
                {
                    cmd.Parameters.Add(new SqliteParameter("@LOGLEVEL", SqliteType.Integer) { Value = (int)logLevel });
                    cmd.Parameters.Add(new SqliteParameter("@ALL", SqliteType.Integer) { Value = (int)LogLevel.All });
                    cmd.Parameters.Add(new SqliteParameter("@LOGTYPE", SqliteType.Integer) { Value = (int)logType });
                    cmd.Parameters.Add(new SqliteParameter("@ANYTYPE", SqliteType.Integer) { Value = (int)LogType.WriteToSessionAndDevice });
                    using (SqliteDataReader dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            // LOGLEVEL and LOGTYPE are cast straight to the enums, so a stored
                            // number outside their members yields an unnamed value.
                            logs.Add(new MelriVik.Omni.Domain.DataModel.Pos.Log.Log
                            {
                                Id = dr.GetInt32(dr.GetOrdinal("ID")),
                                LogLevel = (LogLevel)dr.GetInt32(dr.GetOrdinal("LOGLEVEL")),
                                LogType = (LogType)dr.GetInt32(dr.GetOrdinal("LOGTYPE")),
                                Message = dr["MESSAGE"] as string,
                                Stacktrace = dr["STACKTRACE"] as string,
                                TimeStamp = dr.GetDateTime(dr.GetOrdinal("CREATEDATE"))
                            });
                        }
                    }
                }
                return logs;
            }
            catch (Exception ex)
            {
                throw new POSSQLException(SQLStatusCode.Log_GetError, ex);
            }
        }
    }
}
