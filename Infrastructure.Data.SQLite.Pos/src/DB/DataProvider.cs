using Microsoft.Data.Sqlite;
using System;
using System.Collections.Generic;

namespace Infrastructure.Data.SQLite.Pos.DB
{
    /// <summary>
    /// DataProvider is the base class for all database access 
    /// </summary>
    internal class DataProvider
    {
        /// <summary>
        /// SQLite storage classes. Booleans and bytes map to Integer and decimals to Real, so
        /// decimal values are stored as floating point.
        /// </summary>
        public const SqliteType DBTypeString = SqliteType.Text;
        public const SqliteType DBTypeInteger = SqliteType.Integer;
        public const SqliteType DBTypeDecimal = SqliteType.Real;
        public const SqliteType DBTypeBoolean = SqliteType.Integer;
        public const SqliteType DBTypeByte = SqliteType.Integer;

        public DataProvider()
        {
        }

        /// <summary>
        /// Gets a list of object of type T from a command
        /// </summary>
        /// <typeparam name="T">The type of object in the list</typeparam>
        /// <param name="connection">The connection for the command</param>
        /// <param name="command">The command to fill the list</param>
        /// <param name="populator">The delegate for populating the object</param>
        /// <returns>A list of objects</returns>
        protected static List<T> GetList<T>(IConnection connection, SqliteCommand command, DataPopulator<T> populator) where T : class, new()
        {
            // One new T per row, filled in place by the populator. No rows gives an empty list,
            // never null. The command is not disposed here; the caller owns it.
            var list = new List<T>();
            SqliteDataReader rdr = null;
            try
            {
                rdr = command.ExecuteReader();
                while (rdr.Read())
                {
                    T t = new T();
                    populator(rdr, t);
                    list.Add(t);
                }
            }
            finally
            {
                // rdr is still null if ExecuteReader threw. Otherwise the reader is closed even
                // when the populator throws partway through.
                if (rdr != null)
                {
                    rdr.Close();
                }
            }
            return list;
        }

        /// <summary>
        /// Gets a list of object of type T from a command
        /// </summary>
        /// <typeparam name="T">The type of object in the list</typeparam>
        /// <param name="connection">The connection for the command</param>
        /// <param name="command">The command to fill the list</param>
        /// <param name="populator">The delegate for populating the object</param>
        /// <returns>A list of objects</returns>
        protected static List<T> GetList<T>(IConnection connection, SqliteCommand command, DataConstructionPopulator<T> populator) where T : class
        {
            // The populator builds each instance itself, so T needs no parameterless constructor.
            var list = new List<T>();
            SqliteDataReader rdr = null;
            try
            {
                rdr = command.ExecuteReader();
                while (rdr.Read())
                {
                    list.Add(populator(rdr));
                }
            }
            finally
            {
                if (rdr != null)
                {
                    rdr.Close();
                }
            }
            return list;
        }

        /// <summary>
        /// Gets a list of object of type T from a command
        /// </summary>
        /// <typeparam name="T">The type of object in the list</typeparam>
        /// <param name="connection">The connection for the command</param>
        /// <param name="command">The command to fill the list</param>
        /// <param name="param">The parameter that is valid over the entire list</param>
        /// <param name="populator">The delegate for populating the object</param>
        /// <returns>A list of objects</returns>
        protected static List<T> GetList<T, B>(IConnection connection, SqliteCommand command, B param, DataConstructionPopulatorWithParam<T, B> populator) where T : class
        {
            // The same param value is passed to the populator for every row.
            var list = new List<T>();
            SqliteDataReader rdr = null;
            try
            {
                rdr = command.ExecuteReader();
                while (rdr.Read())
                {
                    list.Add(populator(rdr, param));
                }
            }
            finally
            {
                if (rdr != null)
                {
                    rdr.Close();
                }
            }
            return list;
        }

        /// <summary>
        /// Saves the specified statement.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="statement">The statement.</param>
        protected void Save(IConnection connection, Statement statement)
        {
            // Runs whatever statement type was built, and the command is disposed once it has
            // executed.
            using (SqliteCommand command = statement.CreateCommand(connection))
            {
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes the record.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="fieldName">Name of the field.</param>
        /// <param name="id">The id.</param>
        protected void DeleteRecord(IConnection connection, string tableName, string fieldName, string id)
        {
            // Removes every row whose field equals id. No match is not an error.
            Statement statement = new Statement(tableName, Statement.StatementType.Delete);
            statement.AddCondition(fieldName, id, DBTypeString, Statement.ConditionType.Equals);
            using (SqliteCommand command = statement.CreateCommand(connection))
            {
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes the record.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="fieldName">Name of the field.</param>
        /// <param name="id">The id.</param>
        protected void DeleteRecord(IConnection connection, string tableName, string fieldName, int id)
        {
            // Same as the string overload, but the condition value is an integer id.
            Statement statement = new Statement(tableName, Statement.StatementType.Delete);
            statement.AddCondition(fieldName, id, DBTypeInteger, Statement.ConditionType.Equals);
            using (SqliteCommand command = statement.CreateCommand(connection))
            {
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Counts the specified connection.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="tableName">Name of the table.</param>
        /// <returns>The record count</returns>
        protected long Count(IConnection connection, string tableName)
        {
            // COUNT returns a 64-bit integer, which matches the cast to long. An empty table gives
            // 0.
            using (SqliteCommand cmd = connection.CreateCommand("select Count('x') from " + tableName))
            {
                return (long)cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// Counts the specified connection.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="fieldName">Name of the field.</param>
        /// <param name="id">The id.</param>
        /// <returns>The record count</returns>
        protected long Count(IConnection connection, string tableName, string fieldName, Object id)
        {
            string commandText = "select Count('x') from " + tableName + $" WHERE {fieldName} = @id"; 
            using (SqliteCommand cmd = connection.CreateCommand(commandText))
            {
                // A null id is sent as DBNull, and "field = NULL" never matches in SQL, so that
                // count is always 0.
                cmd.Parameters.AddWithValue("@id", id ?? DBNull.Value);
                return (long)cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// Executes the non query.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="statement">The statement.</param>
        protected void ExecuteNonQuery(IConnection connection, Statement statement)
        {
            using (SqliteCommand command = statement.CreateCommand(connection))
            {
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Check if record exists
        /// </summary>
        protected static bool RecordExists(IConnection connection, string tableName, string fieldName, string id)
        {
            // Only the key column is selected; existence depends solely on whether a first row
            // comes back.
            string commandText = "select " + fieldName + " from " + tableName + " where " + fieldName + " = @id ";

            using (SqliteCommand cmd = connection.CreateCommand(commandText))
            {
                SqliteParameter parID = new SqliteParameter("@id", DBTypeString);
                parID.Value = id;
                cmd.Parameters.Add(parID);

                SqliteDataReader rdr = null;
                try
                {
                    rdr = cmd.ExecuteReader();
                    // True as soon as one row is read, so duplicate matches still give true and
                    // the rest are never read.
                    return rdr.Read();
                }
                finally
                {
                    if (rdr != null)
                    {
                        rdr.Close();
                        rdr.Dispose();
                    }
                }
            }
        }
    }
}
