/*
 * Holds one item record as replicated: ids, descriptions, POS flags, block and activation dates, a
 * unit price and a deletion flag, all as settable properties with no logic.
 */
using System;

namespace MelriVik.Omni.Domain.DataModel.Base.Replication
{
    public class ReplItem
    {
        public string Id { get; set; }
        public string Description { get; set; }
        public string Details { get; set; }
        public string ProductGroupId { get; set; }
        public string SalseUnitOfMeasure { get; set; }
        public string TaxItemGroupId { get; set; }
        public bool ZeroPriceValId { get; set; }
        public bool NoDiscountAllowed { get; set; }
        public bool KeyingInPrice { get; set; }
        public bool KeyingInQty { get; set; }
        public bool ScaleItem { get; set; }
        public bool MustKeyInComment { get; set; }
        /// <summary>
        /// DateBlocked and DateToActivateItem are non-nullable, so a date left unset reads as
        /// DateTime.MinValue, not null.
        /// </summary>
        public DateTime DateBlocked { get; set; }
        public bool BlockedOnPos { get; set; }
        public DateTime DateToActivateItem { get; set; }
        public bool CrossSellingExists { get; set; }
        public decimal UnitPrice { get; set; }
        public bool IsDeleted { get; set; }
    }
}
