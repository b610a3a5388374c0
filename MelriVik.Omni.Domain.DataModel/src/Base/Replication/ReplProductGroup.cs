/*
 * Holds one product group record as replicated, tied to a category by ItemCategoryId.
 */
namespace MelriVik.Omni.Domain.DataModel.Base.Replication
{
    public class ReplProductGroup
    {
        public string Id { get; set; }
        public string Description { get; set; }
        public string ItemCategoryId { get; set; }
        public bool IsDeleted { get; set; }
    }
}
