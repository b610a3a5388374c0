/*
 * Reads the tender types configured for a store and maps a currency to its tender type id. Get
 * builds its WHERE clause from whichever filters are given, binds every parameter regardless, and
 * returns the first row by TENDERTYPEID. When nothing matches it returns an UnknownTenderType
 * instead of null.
 */
using System.Data;
using Infrastructure.Data.SQLite.Pos.DB;
using MelriVik.Omni.Domain.DataModel.Pos.TenderTypes;
using MelriVik.Omni.Domain.DataModel.Pos.TenderTypes.SpecialCase;
using Microsoft.Data.Sqlite;

namespace Infrastructure.Data.SQLite.Pos.TenderTypes
{
    /// <summary>
    /// Reads the store's tender types from STORETENDERTYPE.
    /// </summary>
    internal class TenderTypeProvider : DataProvider
    {
        /// <summary>
        /// MAXIMUMOVERTENDERAMOUNT goes through Convert.ToDecimal, so a NULL in that column throws.
        /// </summary>
        private static TenderType TenderTypePopulator(IDataReader dr)
        {
            return new TenderType((string)dr["TENDERTYPEID"])
            {
                Name = (string)dr["NAME"],
                Function = (TenderTypeFunction)dr.GetInt32(dr.GetOrdinal("FUNCTION")),
                AllowOverTender = SqliteHelper.ToBool(dr["ALLOWOVERTENDER"]),
                MaximumOverTenderAmount = Convert.ToDecimal(dr["MAXIMUMOVERTENDERAMOUNT"]),
                AllowUnderTender = SqliteHelper.ToBool(dr["ALLOWUNDERTENDER"])
            };
        }

        /// <summary>
        /// A null id, function or foreign-currency flag does not filter. The first match by id
        /// comes back, or an UnknownTenderType when none matches.
        /// </summary>
        public TenderType Get(Connection connection, string storeId, string id, TenderTypeFunction? function, bool? foreignCurrency, bool validOnMobilePos)
        {
            // Each non-null filter appends its own clause. With only storeId set and
            // validOnMobilePos false, every tender type of the store qualifies and the one with
            // the lowest id is returned. validOnMobilePos adds a fixed VALIDONMOBILEPOS=1 with no
            // parameter.
            string commandText = "select * from STORETENDERTYPE where STOREID=@STOREID";
            if (id != null)
                commandText += " and TENDERTYPEID=@TENDERTYPEID";
            if (function != null)
                commandText += " and FUNCTION=@FUNCTION";
            if (foreignCurrency != null)
                commandText += " and FOREIGNCURRENCY=@FOREIGNCURRENCY";
            if (validOnMobilePos)
                commandText += " and VALIDONMOBILEPOS=1";

            using (var cmd = connection.CreateCommand(commandText + " order by TENDERTYPEID"))
            {
                cmd.Parameters.Add(new SqliteParameter("@STOREID", SqliteType.Text) { Value = storeId ?? string.Empty });
                cmd.Parameters.Add(new SqliteParameter("@TENDERTYPEID", SqliteType.Text) { Value = id ?? string.Empty });
                // A null function binds 0, and a null or false foreign-currency flag also binds 0.
                // These values matter only when the matching clause was appended.
                cmd.Parameters.Add(new SqliteParameter("@FUNCTION", SqliteType.Integer) { Value = (int)(function ?? 0) });
                cmd.Parameters.Add(new SqliteParameter("@FOREIGNCURRENCY", SqliteType.Integer) { Value = foreignCurrency == true ? 1 : 0 });
                var list = GetList(connection, cmd, TenderTypePopulator);
                // The UnknownTenderType carries the requested id, or an empty id when none was
                // given.
                return list.Count > 0 ? list[0] : new UnknownTenderType(id ?? string.Empty);
            }
        }

        /// <summary>
        /// Returns an empty id when the store has no tender type for the currency.
        /// </summary>
        public string GetIdByCurrencyCode(Connection connection, string currencyCode, string storeId)
        {
            using (var cmd = connection.CreateCommand("select TENDERTYPEID from STORETENDERTYPECURRENCY where STOREID=@STOREID and CURRENCYCODE=@CURRENCYCODE"))
            {
                cmd.Parameters.Add(new SqliteParameter("@STOREID", SqliteType.Text) { Value = storeId ?? string.Empty });
                cmd.Parameters.Add(new SqliteParameter("@CURRENCYCODE", SqliteType.Text) { Value = currencyCode ?? string.Empty });
                // ExecuteScalar returns the first row's TENDERTYPEID. When no row matches it gives
                // null, which becomes an empty string.
                return cmd.ExecuteScalar() as string ?? string.Empty;
            }
        }
    }
}
