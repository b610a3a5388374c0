/*
 * Reads and clears the transaction lines stored locally in TRANSLINE, keyed by the owning
 * transaction's ID. ReplicateTransactionLines turns each matching row into a
 * ReplicateTransactionLine through ReaderToTransactionLine. Delete removes the lines of one ID,
 * and DeleteAll removes every line.
 */
using System;
using System.Collections.Generic;
using Microsoft.Data.Sqlite;
using MelriVik.Omni.Domain.DataModel.Pos.Replication;
using Infrastructure.Data.SQLite.Pos.DB;
 

namespace Infrastructure.Data.SQLite.Pos.DataImport
{
    public class TransactionLineRepository
    {        
        /// <summary>
        /// Collects every row with the given ID into a list. When there is no match the list is
        /// empty. A null id is queried as the empty string.
        /// </summary>
        public List<ReplicateTransactionLine> ReplicateTransactionLines(string id)
        {   
            try
            {
                var returnData = new List<ReplicateTransactionLine>();
                
                // Only the fixed table name is formatted into the SQL, while the id is bound as a
                // parameter.
                string sql = string.Format("SELECT * FROM {0} WHERE ID = @ID ", "TRANSLINE");

                using (SqliteConnection conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
                {
                    using (SqliteCommand command = conn.CreateCommand())
                    {
                        command.CommandText = sql;
                        command.Parameters.AddWithValue("@ID", id ?? string.Empty);
                        conn.Open();
                        
                        using (var reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                returnData.Add(ReaderToTransactionLine(reader));
                            }
                        }
                    }
                }
                return returnData;
            }
            catch (Exception)
            {
                // Rethrows as-is, so the caller sees the original exception and its stack trace.
                throw;
            }
        }

        /// <summary>
        /// Each string column is cast directly and each int column converted, so a NULL in any of them throws and fails
        /// the whole read.
        /// </summary>
        private ReplicateTransactionLine ReaderToTransactionLine(System.Data.Common.DbDataReader reader)
        {                        
            // Several properties come from differently named columns: UnitOfMeasureCode from
            // UOMID, EntryStatus from ENTRYSTATUS_LOCAL, and EFTNo from EFTTRANSACTIONID.
            // MANUALPRICE is the only column that tolerates NULL. DBNull.ToString() gives "", so a
            // NULL or empty manual price becomes 0M, while a stored 12.5 gives 12.5M. ISRETURNLINE
            // goes through Convert.ToBoolean, so a stored integer 0 reads as false and 1 as true.
            return new ReplicateTransactionLine((string)reader["ID"])
            {
                LineNo = Convert.ToInt32(reader["LINENO"]),
                LineType = Convert.ToInt32(reader["LINETYPE"]),
                Number = (string)reader["NUMBER"],
                Barcode = (string)reader["BARCODE"],
                CurrencyCode = (string)reader["CURRENCYCODE"],
                UnitOfMeasureCode = (string)reader["UOMID"],
                NetPrice = Convert.ToDecimal(reader["NETPRICE"]),
                Price = Convert.ToDecimal(reader["PRICE"]),
                Quantity = Convert.ToDecimal(reader["QUANTITY"]),
                DiscountAmount = Convert.ToDecimal(reader["DISCOUNTAMOUNT"]),
                DiscountPercent = Convert.ToDecimal(reader["DISCOUNTPERCENT"]),
                NetAmount = Convert.ToDecimal(reader["NETAMOUNT"]),
                TaxAmount = Convert.ToDecimal(reader["TAXAMOUNT"]),
                TaxProductCode = (string)reader["TAXPRODUCTCODE"],
                CardOrCustomerNo = (string)reader["CARDORCUSTNO"],
                ManualDiscountPercent = Convert.ToDecimal(reader["MANUALDISCOUNTPERCENT"]),
                ManualDiscountAmount = Convert.ToDecimal(reader["MANUALDISCOUNTAMOUNT"]),
                DiscountInfoLine = (string)reader["DISCINFOLINE"],
                TotalDiscountInfoLine = (string)reader["TOTALDISCINFOLINE"],
                ManualPrice = reader["MANUALPRICE"].ToString() != "" ? Convert.ToDecimal(reader["MANUALPRICE"]) : 0M,
                CurrencyFactor = Convert.ToDecimal(reader["CURRENCYFACTOR"]),
                VariantCode = (string)reader["VARIANTCODE"],
                TaxBusinessCode = (string)reader["TAXBUSINESSCODE"],
                EntryStatus = Convert.ToInt32(reader["ENTRYSTATUS_LOCAL"]),
                IsReturnLine = Convert.ToBoolean(reader["ISRETURNLINE"]),
                EFTNo = (string)reader["EFTTRANSACTIONID"]
            };
        }

        /// <summary>
        /// Removes every line belonging to one transaction ID on a fresh connection. A null Id
        /// targets only rows with an empty ID.
        /// </summary>
        public void Delete(string Id)
        {
            using (SqliteConnection conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                using (var command = conn.CreateCommand())
                {
                    conn.Open();
                    command.CommandText = "delete from TRANSLINE where ID = @ID";
                    command.Parameters.AddWithValue("@ID", Id ?? string.Empty);
                    command.ExecuteNonQuery();
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Deletes all transaction lines, without a filter or a transaction.
        /// </summary>
        public void DeleteAll()
        {

            using(SqliteConnection conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (SqliteCommand command = new SqliteCommand("delete from TRANSLINE", conn))
                {
                    command.ExecuteNonQuery();
                }
                conn.Close();
            }
        }
    }
}
