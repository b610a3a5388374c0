/*
 * Declares the delegate shapes that turn reader rows into objects, and the interface through which
 * providers get SQLite commands for a connection.
 */
using Microsoft.Data.Sqlite;
using System.Data;

namespace Infrastructure.Data.SQLite.Pos.DB
{
    public delegate T DataConstructionPopulatorWithParam<T,B>(IDataReader dr, B param);

    public delegate T DataConstructionPopulator<T>(IDataReader dr);

    public delegate void DataPopulator<T>(IDataReader dr, T item);

    public interface IConnection
    {
        SqliteCommand CreateCommand(string commandText);
    }
}
