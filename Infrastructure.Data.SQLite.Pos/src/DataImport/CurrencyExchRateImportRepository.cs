/*
 * Copies replicated currency exchange rates into CURRENCYEXCHRATE, each row holding a currency
 * code, starting date and factor. Save prepares one INSERT OR REPLACE with those three parameters
 * and walks the list inside one transaction, sending records flagged as deleted to DeleteRate,
 * which matches both code and date. DeleteAll empties the table on its own connection, while the
 * code-only Delete removes every rate of a currency.
 */
using System;
using System.Collections.Generic;
using Infrastructure.Data.SQLite.Pos.DB;
using MelriVik.Omni.Domain.DataModel.Base.Replication;
using Microsoft.Data.Sqlite;
using System.Data;

namespace Infrastructure.Data.SQLite.Pos.DataImport
{
    public class CurrencyExchRateImportRepository
    {
        private string sqlInsert =
        @"
INSERT OR REPLACE INTO CURRENCYEXCHRATE(
        CURRENCYCODE,
        STARTINGDATE,        
        CURRENCYFACTOR)
VALUES(
        @CURRENCYCODE,
        @STARTINGDATE,        
        @CURRENCYFACTOR)";
        public void DeleteAll()
        {
            using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();

                using (var command = new SqliteCommand("delete from CURRENCYEXCHRATE", conn))
                {
                    command.ExecuteNonQuery();
                }
                conn.Close();
            }
        }

        /// <summary>
        /// A null or empty list returns before opening a connection. The list is processed in order
        /// and committed once at the end, so an exception midway rolls back all changes of the
        /// call.
        /// </summary>
        public void Save(List<ReplCurrencyExchRate> currencies)
        {
            if (currencies == null || currencies.Count == 0)
                return;

            using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();


                using (var transaction = conn.BeginTransaction())
                {
                    using (var command = conn.CreateCommand())
                    {
                        command.CommandText = sqlInsert;
                        // STARTINGDATE is bound as DbType.DateTime and CURRENCYFACTOR as
                        // DbType.Decimal. DeleteRate binds the date with the same DbType, so its
                        // comparison sees the value in the same form the insert stored.
                        var paramCurrencyCode = new SqliteParameter("@CURRENCYCODE", DbType.String);
                        var paramStartingDate = new SqliteParameter("@STARTINGDATE", DbType.DateTime);
                        var paramCurrencyFactor = new SqliteParameter("@CURRENCYFACTOR", DbType.Decimal);

                        command.Parameters.Add(paramCurrencyCode);
                        command.Parameters.Add(paramStartingDate);
                        command.Parameters.Add(paramCurrencyFactor);

                        command.Prepare();

                        foreach (var item in currencies)
                        {
                            // One deleted record removes only the rate stored for its currency code
                            // and starting date.
                            if (item.IsDeleted)
                            {
                                DeleteRate(item, conn);
                                continue;
                            }

                            paramCurrencyCode.Value = item.CurrencyCode;
                            paramStartingDate.Value = item.StartingDate;
                            paramCurrencyFactor.Value = item.CurrencyFactor;

                            command.ExecuteNonQuery();
                        }
                        transaction.Commit();
                    }
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Matches on CURRENCYCODE alone, so for a code with rates starting on several dates, all
        /// of them are removed. A null code becomes DBNull and matches no row.
        /// </summary>
        private void Delete(string Id, SqliteConnection conn)
        {
            using (var command = conn.CreateCommand())
            {
                command.CommandText = "delete from CURRENCYEXCHRATE where CURRENCYCODE = @ID";
                command.Parameters.AddWithValue("@ID", (object)Id ?? DBNull.Value);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Removes the rate matching both the currency code and the starting date of the record.
        /// </summary>
        private void DeleteRate(ReplCurrencyExchRate item, SqliteConnection conn)
        {
            using (var command = conn.CreateCommand())
            {
                command.CommandText = "delete from CURRENCYEXCHRATE where CURRENCYCODE = @ID and STARTINGDATE = @STARTINGDATE";
                command.Parameters.AddWithValue("@ID", (object)item.CurrencyCode ?? DBNull.Value);
                // A null CurrencyCode becomes DBNull, and CURRENCYCODE = NULL is never true, so
                // such a record deletes nothing even if its date matches.
                command.Parameters.Add(new SqliteParameter("@STARTINGDATE", DbType.DateTime) { Value = item.StartingDate });
                command.ExecuteNonQuery();
            }
        }
    }
}
