/*
 * Reports a decimal stock quantity for one item and variant in one store.
 */
namespace MelriVik.Omni.Domain.DataModel.Base.Requests
{
    public class InventoryResponse
    {
        public string ItemId { get; set; }
        public string VariantId { get; set; }
        public string StoreId { get; set; }
        public decimal QtyInventory { get; set; }
    }
}
