/*
 * Wraps a currency service over the local currency repository and resolves store-dependent lookups
 * through the current terminal's store. Two lookups log failures through HandleUIException without
 * a dialog and then rethrow, so callers still see the original exception. The exchange-rate lookup
 * has no handler and lets errors propagate unlogged.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Infrastructure.Data.SQLite.Pos.Currencies;
using MelriVik.Omni.Domain.DataModel.Base.Setup;
using MelriVik.Omni.Domain.DataModel.Pos.Currencies;
using MelriVik.Omni.Domain.DataModel.Pos.Currencies.SpecialCase;
using MelriVik.Omni.Domain.Services.Pos.Currencies;
using Presentation.Utils;

namespace Presentation.Models
{
    public class CurrencyModel : BaseModel
    {
        private CurrencyService currencyService;

        public CurrencyModel(Context context) : base(context)
        {
            currencyService = new CurrencyService(new CurrencyRepository());
        }

        public Currency GetCurrency(string currencyCode)
        {
            try
            {
                return currencyService.GetCurrency(currencyCode);
            }
            catch (Exception e)
            {
                // Logged without a dialog; the bare throw keeps the original stack trace for the
                // caller.
                HandleUIException(e, false);
                throw;
            }
        }

        public CurrencyExchRate GetCurrencyExchRate(string currencyCode)
        {
            // The rate is fetched from the given currency to the current terminal's store
            // currency. An UnknownCurrencyExchRate result becomes a plain Exception, so callers
            // never receive that sentinel.
            var exchRate = currencyService.GetCurrencyExchRate(currencyCode, AppData.TerminalGetCurrent(Context).Store.Currency.Id);

            if (exchRate is UnknownCurrencyExchRate)
                throw new Exception();

            return exchRate;
        }

        public List<StoreTenderTypeCurrency> GetStoreTenderTypeCurrencies()
        {
            try
            {
                return currencyService.GetStoreTenderTypeCurrencies(AppData.TerminalGetCurrent(Context).Store.Id);
            }
            catch (Exception e)
            {
                HandleUIException(e, false);
                throw;
            }
        }
    }
}
