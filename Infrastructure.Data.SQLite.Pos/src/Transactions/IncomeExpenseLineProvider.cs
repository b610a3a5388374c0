/*
 * Persists the income and expense lines of a retail transaction in TRANSACTIONINCOMEEXPENSELINE,
 * keyed by transaction id and saved-transaction type. Save writes one line per call. GetLines
 * reads back every line of a transaction through IncomeExpenseLinePopulator, and DeleteLines
 * clears them all for one type. The currency code is stored on each row and taken from the
 * transaction's store rather than from the line, and the voided state is stored as 1 or 0.
 */
using System.Data;
using Infrastructure.Data.SQLite.Pos.DB;
using MelriVik.Omni.Domain.DataModel.Base.Setup;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions;
using Microsoft.Data.Sqlite;


namespace Infrastructure.Data.SQLite.Pos.Transactions
{
    internal class IncomeExpenseLineProvider : DataProvider
    {
        private const string tableName = "TRANSACTIONINCOMEEXPENSELINE";

        /// <summary>
        /// Constructor
        /// </summary>
        public IncomeExpenseLineProvider()
        {
        }

        /// <summary>
        /// This method is delegate to build IncomeExpenseLine object withheld by IDataReader from database 
        /// </summary>
        /// <param name="dr">IDataReader</param>
        /// <returns></returns>
        private static IncomeExpenseLine IncomeExpenseLinePopulator(IDataReader dr)
        {
            IncomeExpenseLine incomeExpenseLine = null;
            // The currency is read from the row itself, so each line gets back the store currency
            // that Save wrote for it.
            Currency currency = new Currency((string)dr["CURRENCYCODE"]);

            // LINENO is read with GetInt32, so the column must hold an integer, which Save
            // provides. The stored ID column is not read here.
            incomeExpenseLine = new IncomeExpenseLine(dr.GetInt32(dr.GetOrdinal("LINENO")),
                                                      (string)dr["ACCOUNTNUMBER"],
                                                      Convert.ToDecimal(dr["AMOUNT"]),
                                                      (string)dr["TENDERLINEREFERENCE"],
                                                      currency);
            //set void to true if need be
            if (dr.GetInt32(dr.GetOrdinal("ISVOIDED")) == 1)
            {
                // The voided state is applied through Void() after construction. Only the value 1
                // voids the line, matching what Save writes, and any other value leaves the line
                // as built.
                incomeExpenseLine.Void();
            }

            return incomeExpenseLine;
        }

        /// <summary>
        /// This method deletes TRANSACTIONINCOMEEXPENSELINE from database, given reference to open Connection
        /// </summary>
        /// <param name="connection">Connection</param>
        /// <param name="transactionID">transactionID</param>
        public void DeleteLines(Connection connection, string transactionID, TransactionRepository.SavedTransactionType transactionType)
        {
            var statement = new Statement(tableName, Statement.StatementType.Delete);
            // Removes every income or expense line of the transaction saved under this type,
            // leaving rows saved under other types in place.
            statement.AddCondition("TRANSACTIONID", transactionID, SqliteType.Text, Statement.ConditionType.Equals);
            statement.AddCondition("TRANSACTIONTYPE", (int)transactionType, SqliteType.Integer, Statement.ConditionType.Equals);           

            using (var cmd = statement.CreateCommand(connection))
            {
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// This method retrieves a list of TRANSACTIONINCOMEEXPENSELINE from database, given reference to open Connection and transactionID
        /// </summary>
        /// <param name="connection">Connection</param>
        /// <param name="transactionID">transactionID</param>
        /// <returns></returns>
        public List<IncomeExpenseLine> GetLines(Connection connection, string transactionID, TransactionRepository.SavedTransactionType transactionType)
        {
            using (SqliteCommand command = connection.CreateCommand(
                         "SELECT * FROM TRANSACTIONINCOMEEXPENSELINE WHERE TRANSACTIONID = @TRANSACTIONID AND TRANSACTIONTYPE = @TRANSACTIONTYPE"))
            {
                SqliteParameter transactionIdParam = new SqliteParameter("@TRANSACTIONID", SqliteType.Text);
                SqliteParameter transactionTypeParam = new SqliteParameter("@TRANSACTIONTYPE", SqliteType.Integer);
                transactionIdParam.Value = transactionID;
                transactionTypeParam.Value = (int)transactionType;

                command.Parameters.Add(transactionIdParam);
                command.Parameters.Add(transactionTypeParam);

                // This GetList overload takes a populator with no extra argument, because the
                // currency is read from each row.
                return GetList<IncomeExpenseLine>(connection, command, IncomeExpenseLinePopulator);
            }
        }

        /// <summary>
        /// This method saves transaction type "IncomeExpense" by transaction object from RetailTransaction object
        /// </summary>
        /// <param name="connection">IConnection</param>
        /// <param name="transaction">RetailTransaction</param>
        public void Save(IConnection connection, RetailTransaction transaction, IncomeExpenseLine line, TransactionRepository.SavedTransactionType transactionType)
        {
            Statement st = new Statement(tableName, Statement.StatementType.Insert);
            st.AddField("TRANSACTIONID", transaction.Id);
            st.AddField("ID", line.Id);
            st.AddField("LINENO", line.LineNumber, SqliteType.Integer);
            // Voided is stored as 1 or 0 so that the populator's check for 1 restores it.
            st.AddField("ISVOIDED", line.Voided ? 1 : 0, SqliteType.Integer);
            st.AddField("ACCOUNTNUMBER", line.AccountNumber);
            // Only the numeric amount is kept. The currency stored with it comes from the
            // transaction's store below, not from the amount.
            st.AddField("AMOUNT", line.Amount.Value, SqliteType.Real);
            st.AddField("TENDERLINEREFERENCE", line.TenderLineReference);
            // Walks the transaction's terminal, store and currency, so each of these must be set
            // before saving.
            st.AddField("CURRENCYCODE", transaction.Terminal.Store.Currency.Id);
            st.AddField("TRANSACTIONTYPE", (int)transactionType, SqliteType.Integer);
            Save(connection, st);
        }
    }
}
