/*
 * Loads one currency's setup row by code from the SQLite currency table. It maps the rounding
 * rules, symbol and prefix/suffix text onto a Currency, or returns a placeholder currency when no
 * row matches.
 */
using Infrastructure.Data.SQLite.Pos.DB;
using MelriVik.Omni.Domain.DataModel.Base.Setup;
using MelriVik.Omni.Domain.DataModel.Base.Setup.SpecialCase;
using Microsoft.Data.Sqlite;
using System.Data;

namespace Infrastructure.Data.SQLite.Pos.Currencies;
internal class CurrencyProvider : DataProvider
{
    private const string TableName = "CURRENCY";

    private static Currency CurrencyPopulator(IDataReader dr)
    {
        return new Currency((string)dr["CURRENCYCODE"])
        {
            Description = (string)dr["DESCRIPTION"],
            SaleRoundingMethod = (CurrencyRoundingMethod)dr.GetInt32(dr.GetOrdinal("ROUNDOFFTYPESALES")),
            RoundOffSales = dr.GetDecimal(dr.GetOrdinal("ROUNDOFFSALES")),
            AmountRoundingMethod = (CurrencyRoundingMethod)dr.GetInt32(dr.GetOrdinal("ROUNDOFFTYPEAMOUNT")),
            RoundOffAmount = dr.GetDecimal(dr.GetOrdinal("ROUNDOFFAMOUNT")),
            Symbol = (string)dr["SYMBOL"],
            Prefix = (string)dr["CURRENCYPREFIX"],
            Postfix = (string)dr["CURRENCYSUFFIX"]
        };
    }

    public Currency GetById(Connection connection, string code)
    {
        using (var cmd = connection.CreateCommand(@"select * from CURRENCY where CURRENCYCODE=@Code"))
        {
            cmd.Parameters.Add(new SqliteParameter("@Code", SqliteType.Text) { Value = code });
            var list = GetList(connection, cmd, CurrencyPopulator);
            // The first match wins. An empty result gives an UnknownCurrency rather than null.
            return list.Count > 0 ? list[0] : new UnknownCurrency("Unknown");
        }
    }
}
