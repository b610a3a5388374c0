/*
 * Names the item and variant whose stock is asked for.
 */
namespace MelriVik.Omni.Domain.DataModel.Base.Requests
{
    public class InventoryRequest
    {
        public string ItemId { get; set; }
        public string VariantId { get; set; }
    }
}
