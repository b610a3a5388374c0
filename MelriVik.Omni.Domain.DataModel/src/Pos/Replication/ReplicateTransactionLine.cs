/*
 * A sale line of a replicated transaction, flattened to plain values: item number, barcode,
 * variant, unit, currency, prices, quantity, discounts, tax and EFT number.
 */
namespace MelriVik.Omni.Domain.DataModel.Pos.Replication
{
    public class ReplicateTransactionLine
    {
        public string Id { get; set; }
        public int LineNo { get; set; }
        public int LineType { get; set; }
        public string Number { get; set; }
        public string Barcode { get; set; }
        public string CurrencyCode { get; set; }
        public string UnitOfMeasureCode { get; set; }
        public decimal NetPrice { get; set; }
        public decimal Price { get; set; }
        public decimal Quantity { get; set; }
        public decimal DiscountAmount { get; set; }
        public decimal DiscountPercent { get; set; }
        public decimal NetAmount { get; set; }
        public decimal TaxAmount { get; set; }
        public string TaxProductCode { get; set; }
        public string CardOrCustomerNo { get; set; }
        public decimal ManualDiscountPercent { get; set; }
        public decimal ManualDiscountAmount { get; set; }
        public string DiscountInfoLine { get; set; }
        public string TotalDiscountInfoLine { get; set; }
        public decimal ManualPrice { get; set; }
        /// <summary>
        /// CurrencyFactor follows CurrencyExchRate: the units of the line's currency that make one
        /// local unit.
        /// </summary>
        public decimal CurrencyFactor { get; set; }
        public string VariantCode { get; set; }
        public string TaxBusinessCode { get; set; }
        /// <summary>
        /// LineType and EntryStatus are plain integer codes, not enums.
        /// </summary>
        public int EntryStatus { get; set; }
        public bool IsReturnLine { get; set; }
        public string EFTNo { get; set; }

        /// <summary>
        /// Only Id is set, so the decimals start at 0, the strings at null and IsReturnLine at
        /// false.
        /// </summary>
        public ReplicateTransactionLine(string id)
        {
            Id = id;
        }
    }
}
