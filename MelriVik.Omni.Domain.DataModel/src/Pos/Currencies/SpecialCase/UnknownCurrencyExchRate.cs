/*
 * A CurrencyExchRate for the given code that keeps the base factor of 1 and a default
 * StartingDate.
 */
using MelriVik.Omni.Domain.DataModel.Pos.Currencies;

namespace MelriVik.Omni.Domain.DataModel.Pos.Currencies.SpecialCase
{
    public class UnknownCurrencyExchRate : CurrencyExchRate
    {
        public UnknownCurrencyExchRate(string currencyCode) : base(currencyCode)
        {
        }
    }
}
