/*
 * Returns a decimal price in a currency code for one item and variant.
 */
namespace MelriVik.Omni.Domain.DataModel.Base.Requests
{
    public class ItemPriceCheckLineResponse
    {
        public string ItemId { get; set; }
        public string VariantId { get; set; }
        public decimal Price { get; set; }
        public string CurrencyCode { get; set; }
    }
}
