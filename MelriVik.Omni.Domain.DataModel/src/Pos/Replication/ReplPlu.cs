/*
 * A replicated PLU menu entry with the same fields as PLUMenuRetailItem, plus an IsDeleted flag.
 */
namespace MelriVik.Omni.Domain.DataModel.Pos.Replication
{
    public class ReplPlu
    {
        public string StoreId { get; set; }
        public int PageId { get; set; }
        public int PageIndex { get; set; }
        public string ItemId { get; set; }
        public string Description { get; set; }
        public string ItemImage { get; set; }
        public bool IsDeleted { get; set; }
    }
}
