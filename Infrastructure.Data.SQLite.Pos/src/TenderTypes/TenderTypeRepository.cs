/*
 * Public entry point for tender type lookups. Each overload fixes which filters apply and hands
 * off to the private Get, which opens a Connection, calls TenderTypeProvider and disposes the
 * connection afterwards. Failures on either path surface as a POSSQLException with
 * GetTenderTypeError.
 */
using Infrastructure.Data.SQLite.Pos.DB;
using MelriVik.Omni.Domain.DataModel.Pos.TenderTypes;
using MelriVik.Omni.Domain.Services.Pos.TenderTypes;

namespace Infrastructure.Data.SQLite.Pos.TenderTypes
{
    /// <summary>
    /// Looks up the store's tender types. validOnMobilePos keeps only those valid on this POS.
    /// </summary>
    public class TenderTypeRepository : ITenderTypeRepository
    {
        public TenderType GetTenderType(TenderTypeFunction function, bool foreignCurrency, string storeId, bool validOnMobilePos)
        {
            return Get(storeId, null, function, foreignCurrency, validOnMobilePos);
        }

        public TenderType GetTenderType(TenderTypeFunction function, string storeId, bool validOnMobilePos)
        {
            // Passing null for foreignCurrency drops that filter, so both domestic and foreign
            // tender types qualify.
            return Get(storeId, null, function, null, validOnMobilePos);
        }

        public TenderType GetTenderById(string id, string storeId, bool validOnMobilePos)
        {
            // A null id is turned into an empty string before Get is called, so the id filter is
            // always applied. A null id would drop the filter and return the store's first tender
            // type.
            return Get(storeId, id ?? string.Empty, null, null, validOnMobilePos);
        }

        public string GetTenderTypeIdByCurrencyCode(string currencyCode, string storeId)
        {
            try
            {
                using (Connection conn = new Connection())
                {
                    return new TenderTypeProvider().GetIdByCurrencyCode(conn, currencyCode, storeId);
                }
            }
            catch (Exception ex)
            {
                throw new POSSQLException(SQLStatusCode.GetTenderTypeError, ex);
            }
        }

        private TenderType Get(string storeId, string id, TenderTypeFunction? function, bool? foreignCurrency, bool validOnMobilePos)
        {
            try
            {
                using (Connection conn = new Connection())
                {
                    return new TenderTypeProvider().Get(conn, storeId, id, function, foreignCurrency, validOnMobilePos);
                }
            }
            catch (Exception ex)
            {
                throw new POSSQLException(SQLStatusCode.GetTenderTypeError, ex);
            }
        }
    }
}
