/*
 * A replicated StoreTenderTypeCurrency plus IsDeleted; the store field here is spelled StoreID,
 * not StoreId.
 */
namespace MelriVik.Omni.Domain.DataModel.Pos.Replication
{
    public class ReplStoreTenderTypeCurrency
    {
        public string StoreID { get; set; }
        public string TenderTypeId { get; set; }
        public string CurrencyCode { get; set; }
        public string Description { get; set; }
        public bool IsDeleted { get; set; }
    }
}
