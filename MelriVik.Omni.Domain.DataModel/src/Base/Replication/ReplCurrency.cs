/*
 * Holds one replicated currency: its code, description, symbol, prefix and suffix, and two
 * rounding settings, one for sales and one for amounts, each an amount with an integer type.
 */
namespace MelriVik.Omni.Domain.DataModel.Base.Replication
{
    public class ReplCurrency
    {
        public string CurrencyCode { get; set; }
        public string Description { get; set; }
        public decimal RoundOfSales { get; set; }
        public int RoundOfTypeSales { get; set; }
        public int RoundOfTypeAmount { get; set; }
        public decimal RoundOfAmount { get; set; }
        public string Symbol { get; set; }
        public string CurrencyPrefix { get; set; }
        public string CurrencySuffix { get; set; }
        public bool IsDeleted { get; set; }
    }
}
