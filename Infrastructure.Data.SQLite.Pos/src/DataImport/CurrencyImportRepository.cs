/*
 * Copies replicated currency definitions into the CURRENCY table: code, description, sales and
 * amount rounding settings, symbol, prefix and suffix. Save binds nine typed parameters to one
 * prepared INSERT OR REPLACE and processes the list in order inside one transaction. Records
 * flagged as deleted are removed by currency code through Delete on the same connection. DeleteAll
 * empties the table separately, and exchange rates are stored by another repository in
 * CURRENCYEXCHRATE.
 */
using System;
using System.Collections.Generic;
using Infrastructure.Data.SQLite.Pos.DB;
using MelriVik.Omni.Domain.DataModel.Base.Replication;
using Microsoft.Data.Sqlite;
using System.Data;

namespace Infrastructure.Data.SQLite.Pos.DataImport
{
    public class CurrencyImportRepository
    {
        /// <summary>
        /// The column list and VALUES list pair up by position in SQL, while the C# side binds by
        /// parameter name, so adding a column means adding it to both lists and creating a matching
        /// parameter.
        /// </summary>
        private string sqlInsert =
        @"
INSERT OR REPLACE INTO CURRENCY(CURRENCYCODE,DESCRIPTION,        
        ROUNDOFFTYPESALES,
        ROUNDOFFSALES,
        ROUNDOFFTYPEAMOUNT,
        ROUNDOFFAMOUNT,
        SYMBOL,
        CURRENCYPREFIX,
        CURRENCYSUFFIX)Values(
  @CURRENCYCODE,
        @DESCRIPTION,        
        @ROUNDOFFTYPESALES,
        @ROUNDOFFSALES,
        @ROUNDOFFTYPEAMOUNT,
        @ROUNDOFFAMOUNT,
        @SYMBOL,
        @CURRENCYPREFIX,
        @CURRENCYSUFFIX)";
        public void DeleteAll()
        {
            using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();

                using (var command = new SqliteCommand("delete from CURRENCY", conn))
                {
                    command.ExecuteNonQuery();
                }
                conn.Close();
            }
        }

        /// <summary>
        /// A null or empty list returns at once. Only the CURRENCY table changes here: deleting a
        /// currency leaves its rows in CURRENCYEXCHRATE in place, and a failure before the commit
        /// rolls back every record of the batch.
        /// </summary>
        public void Save(List<ReplCurrency> currencies)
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
                        var paramCurrencyCode = new SqliteParameter("@CURRENCYCODE", DbType.String);
                        var paramDescription = new SqliteParameter("@DESCRIPTION", DbType.String);
                        // The two rounding type fields are bound as Int32 and the two rounding
                        // amounts as Decimal, and the parameter objects are reused for every row
                        // with only their Value changed.
                        var paramRoundOfTypeSales = new SqliteParameter("@ROUNDOFFTYPESALES", DbType.Int32);
                        var paramRoundOfSales = new SqliteParameter("@ROUNDOFFSALES", DbType.Decimal);
                        var paramRoundOfTypeAmount = new SqliteParameter("@ROUNDOFFTYPEAMOUNT", DbType.Int32);
                        var paramRoundOfAmount = new SqliteParameter("@ROUNDOFFAMOUNT", DbType.Decimal);
                        var paramSymbol = new SqliteParameter("@SYMBOL", DbType.String);
                        var paramPrefix = new SqliteParameter("@CURRENCYPREFIX", DbType.String);
                        var paramSuffix = new SqliteParameter("@CURRENCYSUFFIX", DbType.String);

                        command.Parameters.Add(paramCurrencyCode);
                        command.Parameters.Add(paramDescription);
                        command.Parameters.Add(paramRoundOfTypeSales);
                        command.Parameters.Add(paramRoundOfSales);
                        command.Parameters.Add(paramRoundOfTypeAmount);
                        command.Parameters.Add(paramRoundOfAmount);
                        command.Parameters.Add(paramSymbol);
                        command.Parameters.Add(paramPrefix);
                        command.Parameters.Add(paramSuffix);

                        command.Prepare();

                        foreach (var item in currencies)
                        {
                            if (item.IsDeleted)
                            {
                                Delete(item.CurrencyCode, conn);
                                continue;
                            }

                            // Values are assigned in a different order than the parameters were
                            // added. This is harmless because each one is matched to its @name in
                            // the SQL, not by position.
                            paramCurrencyCode.Value = item.CurrencyCode;
                            paramDescription.Value = item.Description;
                            paramRoundOfSales.Value = item.RoundOfSales;
                            paramRoundOfTypeSales.Value = item.RoundOfTypeSales;
                            paramRoundOfTypeAmount.Value = item.RoundOfTypeAmount;
                            paramRoundOfAmount.Value = item.RoundOfAmount;
                            paramSymbol.Value = item.Symbol;
                            paramPrefix.Value = item.CurrencyPrefix;
                            paramSuffix.Value = item.CurrencySuffix;

                            command.ExecuteNonQuery();
                        }
                        transaction.Commit();
                    }
                }
                conn.Close();
            }
        }

        private void Delete(string Id, SqliteConnection conn)
        {
            using (var command = conn.CreateCommand())
            {
                command.CommandText = "delete from CURRENCY where CURRENCYCODE = @ID";
                // A null code is passed as DBNull, and since CURRENCYCODE = NULL never holds, a
                // deleted record without a code removes nothing.
                command.Parameters.AddWithValue("@ID", (object)Id ?? DBNull.Value);
                command.ExecuteNonQuery();
            }
        }
    }
}
