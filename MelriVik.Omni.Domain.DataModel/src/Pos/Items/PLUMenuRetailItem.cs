namespace MelriVik.Omni.Domain.DataModel.Pos.Items
{
    /// <summary>
    /// An item on the store's PLU menu.
    /// </summary>
    public class PLUMenuRetailItem
    {
        public string StoreId { get; set; }
        public int PageId { get; set; }
        public int PageIndex { get; set; }
        public string ItemId { get; set; }
        public string Description { get; set; }
        public string ItemImage { get; set; }
    }
}
