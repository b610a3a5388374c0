/*
 * Holds one replicated exchange rate: a currency code, the date it starts and its factor.
 */
using System;

namespace MelriVik.Omni.Domain.DataModel.Base.Replication
{
    public class ReplCurrencyExchRate
    {
        public string CurrencyCode { get; set; }
        public DateTime StartingDate { get; set; }
        public decimal CurrencyFactor { get; set; }
        public bool IsDeleted { get; set; }
    }
}
