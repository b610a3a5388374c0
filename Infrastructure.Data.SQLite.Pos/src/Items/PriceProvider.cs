using Infrastructure.Data.SQLite.Pos.DB;
using Microsoft.Data.Sqlite;

namespace Infrastructure.Data.SQLite.Pos.Items
{
    /// <summary>
    /// Reads item prices from PRICE.
    /// </summary>
    internal class PriceProvider : DataProvider
    {
        /// <summary>
        /// An empty variant, unit, customer discount group or loyalty scheme on a price row applies
        /// to any; a row that names the given one wins. No price gives 0.
        /// </summary>
        public decimal GetItemPrice(Connection connection, string storeId, string itemId, string variantId, string uomId, string customerDiscountGroup, string loyaltySchemeCode)
        {
            using (var cmd = connection.CreateCommand(@"select UNITPRICE from PRICE where STOREID=@STOREID and ITEMID=@ITEMID
and VARIANTID in (@VARIANTID, '') and UOMID in (@UOMID, '') and CUSTOMERDISCOUNTGROUP in (@CUSTOMERDISCOUNTGROUP, '') and LOYALTYSCHEMECODE in (@LOYALTYSCHEMECODE, '')
order by VARIANTID desc, UOMID desc, CUSTOMERDISCOUNTGROUP desc, LOYALTYSCHEMECODE desc limit 1"))
            {
                cmd.Parameters.Add(new SqliteParameter("@STOREID", SqliteType.Text) { Value = storeId ?? string.Empty });
                cmd.Parameters.Add(new SqliteParameter("@ITEMID", SqliteType.Text) { Value = itemId ?? string.Empty });
                cmd.Parameters.Add(new SqliteParameter("@VARIANTID", SqliteType.Text) { Value = variantId ?? string.Empty });
                cmd.Parameters.Add(new SqliteParameter("@UOMID", SqliteType.Text) { Value = uomId ?? string.Empty });
                cmd.Parameters.Add(new SqliteParameter("@CUSTOMERDISCOUNTGROUP", SqliteType.Text) { Value = customerDiscountGroup ?? string.Empty });
                cmd.Parameters.Add(new SqliteParameter("@LOYALTYSCHEMECODE", SqliteType.Text) { Value = loyaltySchemeCode ?? string.Empty });
                object price = cmd.ExecuteScalar();
                return price == null ? 0 : Convert.ToDecimal(price);
            }
        }
    }
}
