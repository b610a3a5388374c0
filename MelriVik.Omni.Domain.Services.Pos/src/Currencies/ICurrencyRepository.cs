/*
 * Declares the look-ups that CurrencyService forwards: a currency by code, the rate of a currency
 * against the store currency, and a store's tender type currencies.
 */
using System.Collections.Generic;
using MelriVik.Omni.Domain.DataModel.Base.Setup;
using MelriVik.Omni.Domain.DataModel.Pos.Currencies;

namespace MelriVik.Omni.Domain.Services.Pos.Currencies
{
    public interface ICurrencyRepository
    {
        Currency GetCurrency(string currencyCode);
        CurrencyExchRate GetCurrencyExchRate(string currencyCode, string storeCurrencyCode);
        List<StoreTenderTypeCurrency> GetStoreTenderTypeCurrencies(string storeId);
    }
}
