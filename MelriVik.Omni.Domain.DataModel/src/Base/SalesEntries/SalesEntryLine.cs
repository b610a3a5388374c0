/*
 * One line of a sales entry, carrying descriptions, quantity, amount and discount as given, with
 * nothing derived.
 */
namespace MelriVik.Omni.Domain.DataModel.Base.SalesEntries
{
    public class SalesEntryLine
    {
        public string ItemDescription { get; set; }
        public string VariantDescription { get; set; }
        public decimal Quantity { get; set; }
        public decimal Amount { get; set; }
        public decimal DiscountAmount { get; set; }
    }
}
