/*
 * Links a currency code to a store and a tender type, with a description.
 */
namespace MelriVik.Omni.Domain.DataModel.Pos.Currencies
{
    public class StoreTenderTypeCurrency
    {
        public string CurrencyCode { get; set; }
        public string StoreId { get; set; }
        public string TenderTypeId { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// Only the currency code is set; StoreId, TenderTypeId and Description stay null.
        /// </summary>
        public StoreTenderTypeCurrency(string currencyCode)
        {
            CurrencyCode = currencyCode;
        }
    }
}
