/*
 * Holds one price record as replicated, keyed by store, item, unit, variant, discount group,
 * scheme and currency.
 */
namespace MelriVik.Omni.Domain.DataModel.Base.Replication
{
    public class ReplPrice
    {
        public string StoreId { get; set; }
        public string ItemId { get; set; }
        public string UnitOfMeasureId { get; set; }
        public string VariantId { get; set; }
        public string CustomerDiscountGroup { get; set; }
        public string LoyaltySchemeCode { get; set; }
        public string CurrencyCode { get; set; }
        /// <summary>
        /// UnitPrice and UnitPriceInclVat are stored side by side; nothing here derives one from
        /// the other or checks them against PriceInclVat.
        /// </summary>
        public decimal UnitPrice { get; set; }
        public decimal UnitPriceInclVat { get; set; }
        public bool PriceInclVat { get; set; }
        public bool IsDeleted { get; set; }
    }
}
