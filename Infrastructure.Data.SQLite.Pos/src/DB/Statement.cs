/*
 * Collects the columns, values and conditions for one table and turns them into SQL text with
 * named parameters and a prepared SqliteCommand. Field values become "@" + column parameters and
 * condition values "@con" + column parameters, both kept in one parameter list in call order.
 * CommandText then walks the field list, and the condition list together with its operator list by
 * shared index. All AddField and AddCondition calls should come before CreateCommand, because the
 * text and parameters are captured at that moment.
 */
using Microsoft.Data.Sqlite;
using System;
using System.Collections.Generic;

namespace Infrastructure.Data.SQLite.Pos.DB
{
    /// <summary>
    /// Builds a parameterized insert, update or delete command for a table.
    /// </summary>
    public class Statement
    {
        /// <summary>
        /// Insert and InsertOrReplace share one build path in CommandText; only the leading keyword
        /// differs.
        /// </summary>
        public enum StatementType { Insert, InsertOrReplace, Delete, Update }
        public enum ConditionType { Equals, NotEquals, MoreThan, LessThan }

        private string tableName;
        private StatementType type;
        /// <summary>
        /// Column names in call order; CommandText uses them both as column names and, with a
        /// leading "@", as parameter names.
        /// </summary>
        private List<string> fields;
        /// <summary>
        /// Holds the field parameters and the condition parameters together; every one of them is
        /// attached to the command.
        /// </summary>
        private List<SqliteParameter> parameters;
        /// <summary>
        /// The conditions list and conditionOperatorCollection are read by the same index in
        /// CommandText, so each entry here needs a matching operator there.
        /// </summary>
        private List<string> conditions;
        private List<string> conditionOperatorCollection;

        /// <summary>
        /// Initializes a new instance of the <see cref="Statement" /> class.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="type">The type.</param>
        public Statement(string tableName, StatementType type)
        {
            this.tableName = tableName;
            this.type = type;
            this.fields = new List<string>();
            this.parameters = new List<SqliteParameter>();
            this.conditions = new List<string>();
            this.conditionOperatorCollection = new List<string>();
        }

        /// <summary>
        /// Adds the field.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        /// <param name="type">The type.</param>
        public void AddField(string name, object value, SqliteType type)
        {
            this.fields.Add(name);
            // The parameter name is the column name with "@", which is how the generated text
            // finds it: column Price is bound through "@Price".
            SqliteParameter param = new SqliteParameter("@" + name, type);
            param.Value = value;
            this.parameters.Add(param);
        }

        /// <summary>
        /// Adds the field.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        public void AddField(string name, string value)
        {
            this.fields.Add(name);
            SqliteParameter param = new SqliteParameter("@" + name, SqliteType.Text);
            param.Value = value;
            this.parameters.Add(param);
        }

        /// <summary>
        /// Adds the condition.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        /// <param name="type">The type.</param>
        /// <param name="conditionType">Type of the condition.</param>
        public void AddCondition(string name, object value, SqliteType type, ConditionType conditionType)
        {
            // The "@con" prefix keeps a condition parameter apart from a field parameter on the
            // same column: an Update that sets Id and filters on Id uses "@Id" and "@conId".
            SqliteParameter param = new SqliteParameter("@con" + name, SqliteType.Text);
            param.Value = value;
            this.parameters.Add(param);
            this.conditions.Add(name);

            // The operator is added at the same index as the column name just added to conditions,
            // and CommandText pairs the two by that index.
            switch (conditionType)
            {
                case ConditionType.Equals:
                    this.conditionOperatorCollection.Add("=");
                    break;
                case ConditionType.NotEquals:
                    this.conditionOperatorCollection.Add("<>");
                    break;
                case ConditionType.LessThan:
                    this.conditionOperatorCollection.Add("<");
                    break;
                case ConditionType.MoreThan:
                    this.conditionOperatorCollection.Add(">");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Creates the command.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <returns>SqliteCommand.</returns>
        public SqliteCommand CreateCommand(IConnection connection)
        {
            // CommandText is built here from the lists as they are now; later Add calls do not
            // change this command.
            SqliteCommand command = connection.CreateCommand(this.CommandText);
            foreach (SqliteParameter param in this.parameters)
            {
                command.Parameters.Add(param);
            }
            command.Prepare();
            return command;
        }

        /// <summary>
        /// Gets the command text.
        /// </summary>
        /// <value>The command text.</value>
        private string CommandText
        {
            get
            {
                string commandText = "";

                if (this.type == StatementType.Insert || this.type == StatementType.InsertOrReplace)
                {
                    // Example: table Item with fields Id and Name as Insert gives "INSERT INTO
                    // Item(Id,Name) VALUES(@Id,@Name)"; conditions are not used for inserts.
                    commandText = (this.type == StatementType.Insert ? "INSERT" : "INSERT OR REPLACE") + " INTO " + this.tableName + "(";
                    string values = "VALUES(";
                    for (int n = 0; n < this.fields.Count; n++)
                    {
                        // The comma goes only before the second and later items, so the list has
                        // no leading or trailing comma.
                        if (n != 0)
                        {
                            commandText += ",";
                            values += ",";
                        }
                        commandText += this.fields[n];
                        values += "@" + this.fields[n];
                    }
                    commandText += ")";
                    values += ")";
                    commandText += " " + values;
                }
                else if (this.type == StatementType.Delete)
                {
                    commandText = "DELETE FROM " + this.tableName;
                    // With no conditions the text is just "DELETE FROM Item", which removes every
                    // row of the table.
                    if (this.conditions.Count > 0)
                    {
                        commandText += " WHERE ";
                        for (int n = 0; n < this.conditions.Count; n++)
                        {
                            if (n != 0)
                            {
                                commandText += " and ";
                            }
                            // No spaces are put around the operator: column Id with Equals gives
                            // "Id=@conId", and a second condition is joined with " and ".
                            commandText += this.conditions[n] + this.conditionOperatorCollection[n] + "@con" + this.conditions[n];
                        }
                    }
                }
                else if (this.type == StatementType.Update)
                {
                    // Example: fields Name and Price with condition Id Equals gives "update Item
                    // set Name=@Name,Price=@Price where Id=@conId".
                    commandText = "update " + this.tableName + " set ";
                    for (int n = 0; n < this.fields.Count; n++)
                    {
                        if (n != 0)
                        {
                            commandText += ",";
                        }
                        commandText += this.fields[n] + "=@" + this.fields[n];
                    }
                    // With no conditions the update has no where clause and applies to every row.
                    if (this.conditions.Count > 0)
                    {
                        commandText += " where ";
                        for (int n = 0; n < this.conditions.Count; n++)
                        {
                            if (n != 0)
                            {
                                commandText += " and ";
                            }
                            commandText += this.conditions[n] + this.conditionOperatorCollection[n] + "@con" + this.conditions[n];
                        }
                    }
                }

                return commandText;
            }
        }
    }
}
