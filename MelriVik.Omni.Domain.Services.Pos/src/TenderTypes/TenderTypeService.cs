/*
 * Resolves a store's tender types through the ITenderTypeRepository given at construction. A
 * tender type can be found by tender id, by a TenderTypeName mapped onto a repository function
 * code, or by currency code.
 */
using MelriVik.Omni.Domain.DataModel.Pos.TenderTypes;
using System.Threading.Tasks;

namespace MelriVik.Omni.Domain.Services.Pos.TenderTypes
{
    public class TenderTypeService
    {
        ITenderTypeRepository iRepository;

        public TenderTypeService(ITenderTypeRepository iRepository)
        {
            this.iRepository = iRepository;
        }

        public TenderType GetTenderById(string tenderId, string storeId)
        {
            return iRepository.GetTenderById(tenderId, storeId, true);
        }

        public TenderType GetTenderTypeByName(TenderTypeName name, string storeId)
        {
            // Cash and LocalCurrency both ask for Type_Currency and differ only in the boolean
            // after it, false for Cash and true for LocalCurrency; Gift, Points and Card each map
            // to a single function code.
            switch (name)
            {
                case TenderTypeName.Cash:
                    return iRepository.GetTenderType(TenderTypeFunction.Type_Currency, false, storeId, true);

                case TenderTypeName.LocalCurrency:
                    return iRepository.GetTenderType(TenderTypeFunction.Type_Currency, true, storeId, true);

                case TenderTypeName.Gift:
                    return iRepository.GetTenderType(TenderTypeFunction.Type_Gift, storeId, true);

                case TenderTypeName.Points:
                    return iRepository.GetTenderType(TenderTypeFunction.Type_Points, storeId, true);

                case TenderTypeName.Card:
                    return iRepository.GetTenderType(TenderTypeFunction.EftPayment, storeId, true);

                // Any other name yields null rather than an exception.
                default:
                    return null;
            }
        }

        public TenderType GetTenderTypeByCurrencyCode(string currencyCode, string storeId)
        {
            // Takes two round trips: the currency code is first turned into a tender id, which is
            // then loaded through GetTenderById for the same store.
            return GetTenderById(iRepository.GetTenderTypeIdByCurrencyCode(currencyCode, storeId), storeId);
        }

        public async Task<TenderType> GetTenderTypeByNameAsync(TenderTypeName name, string storeId)
        {
            return await Task.Run(() => GetTenderTypeByName(name, storeId));
        }
    }
}
