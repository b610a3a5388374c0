/*
 * Forwards currency look-ups unchanged to the repository it is given at construction: a currency
 * by its code, the exchange rate of a currency against the store currency, and a store's tender
 * type currencies. It adds no logic and no caching of its own.
 */
using System.Collections.Generic;
using MelriVik.Omni.Domain.DataModel.Base.Setup;
using MelriVik.Omni.Domain.DataModel.Pos.Currencies;

namespace MelriVik.Omni.Domain.Services.Pos.Currencies
{
    public class CurrencyService
    {
        private ICurrencyRepository iRepository;

        public CurrencyService(ICurrencyRepository iRepository)
        {
            this.iRepository = iRepository;
        }

        public Currency GetCurrency(string currencyCode)
        {
            return iRepository.GetCurrency(currencyCode);
        }

        /// <summary>
        /// The rate of the currency against the store currency.
        /// </summary>
        public CurrencyExchRate GetCurrencyExchRate(string currencyCode, string storeCurrencyCode)
        {
            return iRepository.GetCurrencyExchRate(currencyCode, storeCurrencyCode);
        }

        public List<StoreTenderTypeCurrency> GetStoreTenderTypeCurrencies(string storeId)
        {
            return iRepository.GetStoreTenderTypeCurrencies(storeId);
        }
    }
}
