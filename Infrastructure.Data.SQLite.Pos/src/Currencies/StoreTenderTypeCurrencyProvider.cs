/*
 * Lists the currencies a store accepts for one tender type. It reads rows from the SQLite
 * store-tender-currency table filtered by store and tender type, and maps each row to a
 * StoreTenderTypeCurrency.
 */
using Infrastructure.Data.SQLite.Pos.DB;
using MelriVik.Omni.Domain.DataModel.Pos.Currencies;
using Microsoft.Data.Sqlite;
using System.Data;

namespace Infrastructure.Data.SQLite.Pos.Currencies;
internal class StoreTenderTypeCurrencyProvider : DataProvider
{
    private const string TableName = "STORETENDERTYPECURRENCY";

    private static StoreTenderTypeCurrency StoreTenderTypeCurrencyPopulator(IDataReader dr)
    {
        return new StoreTenderTypeCurrency((string)dr["CURRENCYCODE"])
        {
            StoreId = (string)dr["STOREID"],
            TenderTypeId = (string)dr["TENDERTYPEID"],
            Description = (string)dr["DESCRIPTION"],
        };
    }

    public List<StoreTenderTypeCurrency> GetCurrencyTenderTypes(Connection connection, string storeId, string tenderTypeId)
    {
        // Rows are sorted by DESCRIPTION. Both filters are bound as text parameters rather than
        // spliced into the SQL text.
        using (var cmd = connection.CreateCommand(@"select * from STORETENDERTYPECURRENCY where STOREID=@STOREID and TENDERTYPEID=@TENDERTYPEID Order by DESCRIPTION"))
        {
            cmd.Parameters.Add(new SqliteParameter("@STOREID", SqliteType.Text) { Value = storeId });
            cmd.Parameters.Add(new SqliteParameter("@TENDERTYPEID", SqliteType.Text) { Value = tenderTypeId });
            // Unlike the single-row currency lookups, this returns the provider list as is, with
            // no placeholder substituted.
            return GetList(connection, cmd, StoreTenderTypeCurrencyPopulator);
        }
    }
}
