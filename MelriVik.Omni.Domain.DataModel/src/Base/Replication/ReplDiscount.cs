/*
 * Holds one replicated discount line for a store: the item, variant and unit of measure it covers,
 * a customer discount group or loyalty scheme, a date range, currency, minimum quantity, value,
 * priority and offer number.
 */
using System;

namespace MelriVik.Omni.Domain.DataModel.Base.Replication
{
    public class ReplDiscount
    {
        public string StoreId { get; set; }
        public int PriorityNo { get; set; }
        public string ItemId { get; set; }
        public string VariantId { get; set; }
        public string CustomerDiscountGroup { get; set; }
        public string LoyaltySchemeCode { get; set; }
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
        public string UnitOfMeasureId { get; set; }
        public string CurrencyCode { get; set; }
        public decimal MinimumQuantity { get; set; }
        public decimal DiscountValue { get; set; }
        public string OfferNo { get; set; }
        public bool IsDeleted { get; set; }
    }
}
