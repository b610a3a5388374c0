using Microsoft.Data.Sqlite;
using System;
using System.Data;

namespace Infrastructure.Data.SQLite.Pos.DB
{
    /// <summary>
    /// Handles a connection to the SQLite database
    /// </summary>
    public class Connection : IDisposable, IConnection
    {
        private bool isClosed;
        private SqliteConnection connection;

        /// <summary>
        /// Initializes a new instance of the <see cref="Connection" /> class.
        /// </summary>
        public Connection()
        {
            // The connection string is read when the object is built, so a CustomPath set later
            // only affects connections created after it.
            this.connection = new SqliteConnection(SqliteHelper.DatabaseConnectionString());
            // Opened in the constructor, so every instance holds an open connection until Close or
            // Dispose.
            this.connection.Open();
            this.isClosed = false;
        }

        /// <summary>
        /// The interface method to Close the database connection
        /// </summary>
        public void Close()
        {
            // The flag makes Close idempotent, so Close followed by Dispose closes the connection
            // only once.
            if (!this.isClosed)
            {
                this.isClosed = true;
                this.connection.Close();
            }
        }

        /// <summary>
        /// The interface method to close the Database Connection
        /// </summary>
        public void Dispose()
        {
            if (!this.isClosed)
            {
                this.Close();
            }
            // The underlying connection is always disposed, even after an explicit Close.
            this.connection.Dispose();
        }

        /// <summary>
        /// The interface method to Begin a Transaction
        /// </summary>
        /// <returns>The transaction.</returns>
        internal Transaction BeginTransaction()
        {
            // The wrapper keeps this Connection, and commands created through it come from here.
            return new Transaction(this, this.connection.BeginTransaction());
        }

        /// <summary>
        /// Creates the command.
        /// </summary>
        /// <param name="commandText">The command text.</param>
        /// <returns>SqliteCommand.</returns>
        public SqliteCommand CreateCommand(string commandText)
        {
            SqliteCommand command = this.connection.CreateCommand();
            command.CommandText = commandText;
            command.CommandType = CommandType.Text;
            return command;
        }
    }
}
