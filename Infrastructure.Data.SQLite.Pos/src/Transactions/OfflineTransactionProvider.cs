/*
 * Maintains the OFFLINE_TRANSACTIONS table: one row per retail transaction id, holding an email
 * address and flags for whether the transaction was posted and its email sent. Save inserts that
 * row and can also pass the full retail transaction to TransactionProvider under the same database
 * transaction. The update methods change single columns, matched by id. Given a Connection,
 * UpdateEmail, MarkEmailAsSent and Save open their own transaction and commit it; with any other
 * IConnection they write directly to it.
 */
using Infrastructure.Data.SQLite.Pos.DB;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions;
using Microsoft.Data.Sqlite;

namespace Infrastructure.Data.SQLite.Pos.Transactions
{
    internal class OfflineTransactionProvider : DataProvider
    {
        const string TableName = "OFFLINE_TRANSACTIONS";

        public OfflineTransactionProvider()
        {
        }

        private static OffLineTransaction TransactionPopulator(System.Data.IDataReader dr)
        {
            // The retail transaction is left null because the row holds only flags and email; Get
            // attaches the caller's transaction afterwards. The POSTED and EMAILSENT values,
            // written as 1 or 0, convert back to booleans.
            return new OffLineTransaction(null, Convert.ToBoolean(dr["POSTED"]), Convert.ToBoolean(dr["EMAILSENT"])){Email = (string)dr["EMAIL"]};
        }

        public void Delete(Connection connection, string id)
        {
            var statement = new Statement(TableName, Statement.StatementType.Delete);
            statement.AddCondition("ID", id, SqliteType.Text, Statement.ConditionType.Equals);

            using (var cmd = statement.CreateCommand(connection))
            {
                cmd.ExecuteNonQuery();
            }
        }

        public OffLineTransaction Get(Connection connection, RetailTransaction transaction)
        {
            using (SqliteCommand command = connection.CreateCommand("select * from OFFLINE_TRANSACTIONS where ID=@ID"))
            {
                var param = new SqliteParameter("@ID", SqliteType.Text);
                param.Value = transaction.Id;
                command.Parameters.Add(param);

                List<OffLineTransaction> result = GetList(connection, command, TransactionPopulator);

                // Only the first row is used. With no match the result is null, and the caller's
                // transaction is attached only when a row was found.
                OffLineTransaction readTransaction = result.Count > 0 ? result[0] : null;
                if (readTransaction != null)
                {
                    readTransaction.RetailTransaction = transaction;
                }

                return readTransaction;
            }
        }


        public void UpdateEmail(IConnection connection, string transactionID, string email)
        {
            Transaction transactionToUse = null;

            try
            {
                // When given a Connection, the method begins a database transaction on it and uses
                // that transaction for the update; the finally block commits and disposes it. Any
                // other IConnection receives the update directly.
                if (connection is Connection)
                {
                    transactionToUse = ((Connection)connection).BeginTransaction();
                    connection = transactionToUse;
                }

                Statement st = new Statement(TableName, Statement.StatementType.Update);
                st.AddField("EMAIL", email, SqliteType.Text);
                st.AddCondition("ID", transactionID, SqliteType.Text, Statement.ConditionType.Equals);
                Save(connection, st);
            }
            finally
            {
                if (transactionToUse != null)
                {
                    transactionToUse.Commit();
                    transactionToUse.Dispose();
                }
            }
        }


        public void MarkEmailAsSent(IConnection connection, string transactionID)
        {
            Transaction transactionToUse = null;

            try
            {
                if (connection is Connection)
                {
                    // Same handling as UpdateEmail: a Connection is replaced by a new transaction,
                    // which the finally block commits and disposes.
                    transactionToUse = ((Connection)connection).BeginTransaction();
                    connection = transactionToUse;
                }

                Statement st = new Statement(TableName, Statement.StatementType.Update);
                st.AddField("EMAILSENT", 1, SqliteType.Integer);
                st.AddCondition("ID", transactionID, SqliteType.Text, Statement.ConditionType.Equals);
                Save(connection, st);
            }
            finally
            {
                if (transactionToUse != null)
                {
                    transactionToUse.Commit();
                    transactionToUse.Dispose();
                }
            }
        }

        public void MarkAsPosted(IConnection connection, string transactionID, string newID)
        {
            Statement st = new Statement(TableName, Statement.StatementType.Update);
            st.AddField("POSTED", 1, SqliteType.Integer);
            // Posting can assign a new id. With transactionID A and newID B, the fields are
            // POSTED=1 and ID=B with the condition ID=A, so the row is found under its old id and
            // renamed. No transaction is opened here.
            if (transactionID != newID) //Update transactionId if changed
            {
                st.AddField("ID", newID, SqliteType.Text);
            }
            st.AddCondition("ID", transactionID, SqliteType.Text, Statement.ConditionType.Equals);
            Save(connection, st);
        }

        public bool Exists(IConnection connection, string transactionID)
        {
            return RecordExists(connection, TableName, "ID", transactionID);
        }

        public void Save(IConnection connection, OffLineTransaction offLineTransaction, bool recursive)
        {
            Transaction transactionToUse = null;

            try
            {
                if (connection is Connection)
                {
                    transactionToUse = ((Connection)connection).BeginTransaction();
                    connection = transactionToUse;
                }

                Statement st = new Statement(TableName, Statement.StatementType.Insert);
                // The row's id is the retail transaction's id, so RetailTransaction must be set. A
                // null email is stored as an empty string.
                st.AddField("ID", offLineTransaction.RetailTransaction.Id);
                st.AddField("EMAIL", offLineTransaction.Email ?? "", SqliteType.Text);
                st.AddField("POSTED", offLineTransaction.Posted ? 1 : 0, SqliteType.Integer);
                st.AddField("EMAILSENT", offLineTransaction.EmailSent ? 1 : 0, SqliteType.Integer);

                Save(connection, st);

                // With recursive set, the whole retail transaction is saved as the Offline type
                // through TransactionProvider, on the same connection and transaction, so both
                // writes commit together when this method opened the transaction.
                if (recursive)
                {
                    TransactionProvider provider = new TransactionProvider();
                    provider.Save(connection, offLineTransaction.RetailTransaction, recursive, TransactionRepository.SavedTransactionType.Offline, transactionToUse, false);
                }

                // The commit happens only after every write has succeeded; an exception skips it,
                // and the finally block then only disposes the transaction.
                if (transactionToUse != null)
                {
                    transactionToUse.Commit();
                }
            }
            finally
            {
                if (transactionToUse != null)
                {
                    transactionToUse.Dispose();
                }
            }
        }        
    }
}
