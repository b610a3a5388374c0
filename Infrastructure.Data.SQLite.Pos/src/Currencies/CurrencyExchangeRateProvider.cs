/*
 * Reads the exchange-rate row for one currency code from the SQLite exchange-rate table and maps
 * it to a CurrencyExchRate. When no row matches, it returns a placeholder rate object instead.
 */
using Infrastructure.Data.SQLite.Pos.DB;
using MelriVik.Omni.Domain.DataModel.Pos.Currencies;
using MelriVik.Omni.Domain.DataModel.Pos.Currencies.SpecialCase;
using Microsoft.Data.Sqlite;
using System.Data;

namespace Infrastructure.Data.SQLite.Pos.Currencies;
internal class CurrencyExchangeRateProvider : DataProvider
{
    private const string TableName = "CURRENCYEXCHRATE";

    private static CurrencyExchRate CurrencyExchangeRatePopulator(IDataReader dr)
    {
        // Each row gives a currency code, a starting date and the factor that CurrencyRepository
        // later rescales against the store currency.
        return new CurrencyExchRate((string)dr["CURRENCYCODE"])
        {
            StartingDate = dr.GetDateTime(dr.GetOrdinal("STARTINGDATE")),
            CurrencyFactor = dr.GetDecimal(dr.GetOrdinal("CURRENCYFACTOR")),
        };
    }

    public CurrencyExchRate GetById(Connection connection, string code)
    {
        using (var cmd = connection.CreateCommand(@"select * from CURRENCYEXCHRATE where CURRENCYCODE=@Code"))
        {
            cmd.Parameters.Add(new SqliteParameter("@Code", SqliteType.Text) { Value = code });
            var list = GetList(connection, cmd, CurrencyExchangeRatePopulator);
            // Only the first element of the list is used. An empty result gives an
            // UnknownCurrencyExchRate rather than null, so callers always get an object.
            return list.Count > 0 ? list[0] : new UnknownCurrencyExchRate("Unknown");
        }
    }
}
