/*
 * Reads, deletes and inserts automatic discount rows in the TRANSACTIONDISCOUNTS table, each row
 * tied to one sale line and one saved-transaction type. All three public methods use the pair of
 * line id and transaction type as the key, so discounts of the same line saved under different
 * types stay apart. Amounts are stored as bare numbers, and the caller supplies the currency when
 * rows are read back.
 */
using System.Data;
using Infrastructure.Data.SQLite.Pos.DB;
using MelriVik.Omni.Domain.DataModel.Base.Retail;
using MelriVik.Omni.Domain.DataModel.Base.Setup;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions.Discounts;
using Microsoft.Data.Sqlite;

namespace Infrastructure.Data.SQLite.Pos.Transactions
{
    internal class AutomaticDiscountProvider : DataProvider
    {
        const string TableName = "TRANSACTIONDISCOUNTS";

        /// <summary>
        /// Builds one discount from the current row. The currency comes from the caller's code
        /// rather than from the table, and every line read here is marked as an automatic entry
        /// because no entry type is stored.
        /// </summary>
        private static DiscountLine DiscountPopulator(IDataReader dr, string currencyCode)
        {
            return new DiscountLine((DiscountType)Convert.ToInt32(dr["DISCOUNTTYPE"]),
                                          new Currency(currencyCode),
                                          Convert.ToDecimal(dr["DISCOUNTAMOUNT"]),
                                          Convert.ToDecimal(dr["DISCOUNTPERCENT"]),
                                          (string)dr["DISCOUNTDESCRIPTION"],
                                          DiscountEntryType.Automatic);
        }

        public AutomaticDiscountProvider() { }

        public List<DiscountLine> GetDiscounts(Connection connection, string lineID, string currencyCode, TransactionRepository.SavedTransactionType transactionType)
        {
            using (SqliteCommand command = connection.CreateCommand("SELECT * FROM TRANSACTIONDISCOUNTS WHERE LINEID = @LINEID AND TRANSACTIONTYPE = @TRANSACTIONTYPE"))
            {
                SqliteParameter lineIdParam = new SqliteParameter("@LINEID", SqliteType.Text);
                SqliteParameter transactionTypeParam = new SqliteParameter("@TRANSACTIONTYPE", SqliteType.Integer);
                lineIdParam.Value = lineID;
                transactionTypeParam.Value = (int)transactionType;

                command.Parameters.Add(lineIdParam);
                command.Parameters.Add(transactionTypeParam);

                // The currency code goes to GetList with the command, matching the populator's
                // second parameter, so every discount read for this line gets the same currency.
                return GetList<DiscountLine, string>(connection, command, currencyCode, DiscountPopulator);
            }
        }

        public void DeleteLines(Connection connection, string lineId, TransactionRepository.SavedTransactionType transactionType)
        {
            var statement = new Statement(TableName, Statement.StatementType.Delete);
            // The two conditions together remove every discount of the line for this type only;
            // rows of the same line saved under another type remain.
            statement.AddCondition("LINEID", lineId, SqliteType.Text, Statement.ConditionType.Equals);
            statement.AddCondition("TRANSACTIONTYPE", (int)transactionType, SqliteType.Integer, Statement.ConditionType.Equals);

            using (var cmd = statement.CreateCommand(connection))
            {
                cmd.ExecuteNonQuery();
            }
        }

        public void Save(IConnection connection, SaleLine line, DiscountLine discount, int lineNo, TransactionRepository.SavedTransactionType transactionType)
        {
            Statement st = new Statement(TableName, Statement.StatementType.Insert);
            st.AddField("LINEID", line.Id);
            st.AddField("LINENO", lineNo, SqliteType.Integer);
            // The type is stored with integer type so that the populator's Convert.ToInt32 and
            // cast back to DiscountType can read it.
            st.AddField("DISCOUNTTYPE", discount.Type, SqliteType.Integer);
            // Only the numeric value of the amount is kept and its currency is dropped, which is
            // why GetDiscounts needs a currency code.
            st.AddField("DISCOUNTAMOUNT", discount.Amount.Value, SqliteType.Real);
            st.AddField("DISCOUNTPERCENT", discount.Percentage, SqliteType.Real);
            st.AddField("DISCOUNTDESCRIPTION", discount.Description);
            st.AddField("TRANSACTIONTYPE", (int)transactionType, SqliteType.Integer);
            Save(connection, st);            
        }
    }
}
