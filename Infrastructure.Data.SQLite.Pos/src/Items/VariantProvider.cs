/*
 * Loads all variant registrations of one item, ordered by VARIANTID. ItemProvider.Get uses it to
 * fill an item's Variants.
 */
using System.Data;
using Infrastructure.Data.SQLite.Pos.DB;
using MelriVik.Omni.Domain.DataModel.Base.Retail;
using Microsoft.Data.Sqlite;

namespace Infrastructure.Data.SQLite.Pos.Items
{
    /// <summary>
    /// Reads an item's variants from ITEMVARIANTREGISTRATION.
    /// </summary>
    internal class VariantProvider : DataProvider
    {
        /// <summary>
        /// Besides the variant id, only VARIANTDIMENSION1 is mapped. A NULL in either column throws
        /// on the string cast.
        /// </summary>
        private static VariantRegistration VariantPopulator(IDataReader dr)
        {
            return new VariantRegistration((string)dr["VARIANTID"])
            {
                Dimension1 = (string)dr["VARIANTDIMENSION1"]
            };
        }

        public List<VariantRegistration> GetItemVariants(Connection connection, string itemId)
        {
            using (var cmd = connection.CreateCommand("select * from ITEMVARIANTREGISTRATION where ITEMID=@ITEMID order by VARIANTID"))
            {
                // A null item id is sent as an empty string, so it matches only rows with an empty
                // ITEMID.
                cmd.Parameters.Add(new SqliteParameter("@ITEMID", SqliteType.Text) { Value = itemId ?? string.Empty });
                return GetList(connection, cmd, VariantPopulator);
            }
        }
    }
}
