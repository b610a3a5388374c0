/*
 * Gives the domain its currency lookups. Each lookup opens its own Connection, hands the query to
 * a provider and rewraps any failure as a POSSQLException with GenericError. The two-argument
 * exchange-rate method reads the rates for a currency and for the store currency, then divides the
 * first factor by the second. The tender-currency method first resolves the store's cash tender
 * type through TenderTypeRepository, then lists the currencies linked to that tender's Id.
 */
using Infrastructure.Data.SQLite.Pos.DB;
using Infrastructure.Data.SQLite.Pos.TenderTypes;
using MelriVik.Omni.Domain.DataModel.Base.Setup;
using MelriVik.Omni.Domain.DataModel.Pos.Currencies;
using MelriVik.Omni.Domain.DataModel.Pos.TenderTypes;
using MelriVik.Omni.Domain.Services.Pos.Currencies;

namespace Infrastructure.Data.SQLite.Pos.Currencies
{
    public class CurrencyRepository : ICurrencyRepository
    {
        public Currency GetCurrency(string currencyCode)
        {
            try
            {
                // The using block disposes the connection when the provider returns or throws.
                using (Connection conn = new Connection())
                {
                    CurrencyProvider provider = new CurrencyProvider();
                    return provider.GetById(conn, currencyCode);
                }
            }
            catch (Exception ex)
            {
                // Any exception, SQL or otherwise, is rewrapped with GenericError and the original
                // passed along with it.
                throw new POSSQLException(SQLStatusCode.GenericError, ex);
            }
        }

        private CurrencyExchRate GetCurrencyExchRate(string currencyCode)
        {
            try
            {
                using (Connection conn = new Connection())
                {
                    CurrencyExchangeRateProvider provider = new CurrencyExchangeRateProvider();
                    return provider.GetById(conn, currencyCode);
                }
            }
            catch (Exception ex)
            {
                throw new POSSQLException(SQLStatusCode.GenericError, ex);
            }
        }

        // currency factor = "main"Currency / "other"Currency
        // example:)   if "main"Currency = DKK and "other" = EUROs then Curr factor = 0.134 since there is 0.134 EURO in a DKK
        public CurrencyExchRate GetCurrencyExchRate(string currencyCode, string storeCurrencyCode)
        {
            // Two separate lookups open two connections. Either code may come back as an
            // UnknownCurrencyExchRate.
            CurrencyExchRate sourceCurrencyExchRate = GetCurrencyExchRate(currencyCode);
            CurrencyExchRate storeCurrencyExchRate = GetCurrencyExchRate(storeCurrencyCode);

            // Worked example: with factors of 0.5 for the currency and 0.25 for the store
            // currency, the result is 0.5 / 0.25 = 2. Equal codes give 1. The object returned for
            // currencyCode is changed in place. The division sits outside any try, so a zero store
            // factor raises DivideByZeroException without being wrapped.
            sourceCurrencyExchRate.CurrencyFactor = sourceCurrencyExchRate.CurrencyFactor / storeCurrencyExchRate.CurrencyFactor;

            return sourceCurrencyExchRate;
        }

        public List<StoreTenderTypeCurrency> GetStoreTenderTypeCurrencies(string storeId)
        {
            var repo = new TenderTypeRepository();
            // The cash tender lookup runs before the try block, so its errors are not rewrapped
            // here. Its Id then filters the currency list.
            var cash = repo.GetTenderType(TenderTypeFunction.None, true, storeId, false);  // we show tenderTypesCurrency for "Cash" TenderTypes

            try
            {
                using (Connection conn = new Connection())
                {
                    StoreTenderTypeCurrencyProvider provider = new StoreTenderTypeCurrencyProvider();
                    return provider.GetCurrencyTenderTypes(conn, storeId, cash.Id);
                }
            }
            catch (Exception ex)
            {
                throw new POSSQLException(SQLStatusCode.GenericError, ex);
            }
        }
    }
}
