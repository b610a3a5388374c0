/*
 * Reads and clears the discount lines stored locally in TRANSDISCOUNTLINE. Each row is tied to a
 * transaction by its ID column. The read method loads every line for one ID into objects, one row
 * at a time. Delete removes the lines of one ID, and DeleteAll removes all of them.
 */
using System;
using System.Collections.Generic;
using Microsoft.Data.Sqlite;
using MelriVik.Omni.Domain.DataModel.Pos.Replication;
using Infrastructure.Data.SQLite.Pos.DB;
 

namespace Infrastructure.Data.SQLite.Pos.DataImport
{
    public class TransactionDiscountLineRepository
    {        
        /// <summary>
        /// Returns every discount line whose ID equals the given id, in whatever order SQLite
        /// yields them. An id with no rows gives an empty list, and a null id is searched as the
        /// empty string.
        /// </summary>
        public List<ReplicateTransactionDiscountLine> ReplicateTransactionDiscountLines(string id)
        {   
            try
            {
                var returnData = new List<ReplicateTransactionDiscountLine>();
                
                // The table name is a fixed constant. The id travels only as a bound parameter.
                string sql = string.Format("SELECT * FROM {0} WHERE ID = @ID ", "TRANSDISCOUNTLINE");

                using (SqliteConnection conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
                {
                    using (SqliteCommand command = conn.CreateCommand())
                    {
                        command.CommandText = sql;
                        command.Parameters.AddWithValue("@ID", id ?? string.Empty);
                        // The connection is opened only after the command is fully built. The
                        // using blocks close the connection once the reader is done.
                        conn.Open();
                        
                        using (var reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                returnData.Add(ReaderToTransactionDiscountLine(reader));
                            }
                        }
                    }
                }
                return returnData;
            }
            catch (Exception)
            {
                // Rethrows the exception unchanged, keeping its stack trace, so failures reach the
                // caller exactly as raised.
                throw;
            }
        }

        /// <summary>
        /// Direct casts require non-null values of the exact stored type. A NULL column raises
        /// InvalidCastException. Integer columns, read back as long, are converted to int.
        /// </summary>
        private ReplicateTransactionDiscountLine ReaderToTransactionDiscountLine(System.Data.Common.DbDataReader reader)
        {
            // The ID column is passed to the constructor, and each other column fills the property
            // listed beside it.
            return new ReplicateTransactionDiscountLine((string)reader["ID"])
            {
                LineNo = Convert.ToInt32(reader["LINENO"]),                
                No = Convert.ToInt32(reader["NO"]),
                PeriodicDiscType = Convert.ToInt32(reader["PERIODICDISCTYPE"]),                                                
                Description = (string)reader["DESCRIPTION"],
                DiscountType = Convert.ToInt32(reader["DISCOUNTTYPE"]),
                PeriodicDiscGroup = (string)reader["PERIODICDISCGROUP"],
                DiscountPercent = Convert.ToDecimal(reader["DISCOUNTPERCENT"]),
                DiscountAmonut = Convert.ToDecimal(reader["DISCOUNTAMOUNT"])
            };
        }

        /// <summary>
        /// Removes all discount lines of one transaction ID in a single statement. A null Id
        /// matches only rows whose ID is empty.
        /// </summary>
        public void Delete(string Id)
        {

            using(SqliteConnection conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {

                using (var command = conn.CreateCommand())
                {
                    conn.Open();
                    command.CommandText = "delete from TRANSDISCOUNTLINE where ID = @ID";
                    command.Parameters.AddWithValue("@ID", Id ?? string.Empty);
                    command.ExecuteNonQuery();
                }

                conn.Close();
            }
        }

        /// <summary>
        /// Clears the whole table on its own connection, with no transaction.
        /// </summary>
        public void DeleteAll()
        {

            using(SqliteConnection conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (SqliteCommand command = new SqliteCommand("delete from TRANSDISCOUNTLINE", conn))
                {
                    command.ExecuteNonQuery();
                }
                conn.Close();
            }
        }
    }
}
