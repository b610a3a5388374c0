using MelriVik.Omni.Domain.DataModel.Pos.TenderTypes;

namespace MelriVik.Omni.Domain.Services.Pos.TenderTypes
{
    /// <summary>
    /// The store's tender types.
    /// </summary>
    public interface ITenderTypeRepository
    {
        TenderType GetTenderById(string tenderId, string storeId, bool validOnMobilePos);
        /// <summary>
        /// The tender type of the function; for currency tenders, foreignCurrency picks a foreign
        /// currency tender rather than the local one.
        /// </summary>
        TenderType GetTenderType(TenderTypeFunction function, bool foreignCurrency, string storeId, bool validOnMobilePos);
        TenderType GetTenderType(TenderTypeFunction function, string storeId, bool validOnMobilePos);
        string GetTenderTypeIdByCurrencyCode(string currencyCode, string storeId);
    }
}
