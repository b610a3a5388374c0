/*
 * Describes one line of a price check: its number and int line type, the item by id, variant or
 * barcode, its unit and quantity, and a currency code with its factor.
 */
namespace MelriVik.Omni.Domain.DataModel.Base.Requests
{
    public class ItemPriceCheckLineRequest
    {
        public int LineNumber { get; set; }
        public int LineType { get; set; }
        public string ItemId { get; set; }
        public string VariantId { get; set; }
        public string BarcodeId { get; set; }
        public string Uom { get; set; }
        public decimal Quantity { get; set; }
        public string CurrencyCode { get; set; }
        public decimal CurrencyFactor { get; set; }
    }
}
