using Microsoft.Data.Sqlite;
using System;

namespace Infrastructure.Data.SQLite.Pos.DB
{
    /// <summary>
    /// Wraps a database transaction on an open connection.
    /// </summary>
    public class Transaction : IDisposable, IConnection
    {
        private Connection connection;
        private SqliteTransaction transaction;

        /// <summary>
        /// Initializes a new instance of the <see cref="Transaction" /> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="transaction">The transaction.</param>
        internal Transaction(Connection connection, SqliteTransaction transaction)
        {
            // The wrapper does not own the connection. The caller keeps it open and closes it
            // separately.
            this.connection = connection;
            this.transaction = transaction;
        }

        /// <summary>
        /// Interface method to Create Command
        /// </summary>
        /// <param name="commandText">The command text.</param>
        /// <returns>SqliteCommand.</returns>
        public SqliteCommand CreateCommand(string commandText)
        {
            return this.connection.CreateCommand(commandText);
        }

        /// <summary>
        /// Interface Method to Commit the Transaction
        /// </summary>
        public void Commit()
        {
            // Commit is required for the changes to persist; Dispose alone does not commit.
            this.transaction.Commit();
        }

        /// <summary>
        /// Interface Method to Dispose
        /// </summary>
        public void Dispose()
        {
            // Disposing a SqliteTransaction that was never committed rolls it back.
            this.transaction.Dispose();
        }
    }
}
