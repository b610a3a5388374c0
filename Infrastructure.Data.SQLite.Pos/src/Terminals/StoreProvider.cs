/*
 * Turns rows of the SQLite STORE table into Store domain objects. Get and GetAll each build a
 * select command on the caller's connection and hand it, together with StorePopulator, to the
 * inherited GetList; StorePopulator maps one reader row per call.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Infrastructure.Data.SQLite.Pos.Currencies;
using Infrastructure.Data.SQLite.Pos.DB;
using MelriVik.Omni.Domain.DataModel.Base.Setup;

namespace Infrastructure.Data.SQLite.Pos.Terminals
{
    class StoreProvider : DataProvider
    {
        private const string TableName = "STORE";

        static Store StorePopulator(IDataReader dr)
        {
            // Address = { ... } is a nested object initializer, so it sets properties on the
            // Address object that Store already holds instead of assigning a new one. Each cast
            // needs a text column: a NULL arrives as DBNull and the cast throws
            // InvalidCastException. The currency code is resolved through a new CurrencyRepository
            // for each row.
            return new Store((string)dr["ID"])
            {
                Description = (string)dr["NAME"],

                CultureName = (string)dr["CULTURENAME"],
                Currency = new CurrencyRepository().GetCurrency((string)dr["CURRENCY"]),
                TaxGroupId = (string)dr["TAXGROUP"],

                Address =
                {
                    Address1 = (string)dr["STREET"],
                    City = (string)dr["CITY"],
                    Country = (string)dr["COUNTRY"],
                    PhoneNumber = (string)dr["PHONE"],
                    PostCode = (string)dr["ZIPCODE"],
                    StateProvinceRegion = (string)dr["STATE"]
                }
            };
        }

        public Store Get(Connection connection, string storeId)
        {
            using (var command = connection.CreateCommand("select * from " + TableName + " where ID=@ID"))
            {
                command.Parameters.Add(new Microsoft.Data.Sqlite.SqliteParameter("@ID", Microsoft.Data.Sqlite.SqliteType.Text) { Value = storeId });
                var ret = GetList(connection, command, StorePopulator);
                // The ID is bound as a parameter. No matching row gives an empty list, and the
                // method returns null.
                return ret.Count > 0 ? ret[0] : null;
            }
        }

        public List<Store> GetAll(Connection connection)
        {
            using (var command = connection.CreateCommand("select * from " + TableName))
            {
                return GetList(connection, command, StorePopulator);
            }
        }
    }
}
