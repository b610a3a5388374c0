using System;

namespace MelriVik.Omni.Domain.DataModel.Pos.Currencies
{
    /// <summary>
    /// How many units of the currency make one unit of the local currency.
    /// </summary>
    public class CurrencyExchRate
    {
        public string CurrencyCode { get; set; }
        public DateTime StartingDate { get; set; }
        public decimal CurrencyFactor { get; set; }

        public CurrencyExchRate(string currencyCode)
        {
            CurrencyCode = currencyCode;
            CurrencyFactor = 1;
        }
    }
}
