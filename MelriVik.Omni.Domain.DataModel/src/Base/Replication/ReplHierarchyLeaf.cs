/*
 * Holds one replicated hierarchy leaf, linked to its hierarchy by HierarchyCode and to its node by
 * NodeId, with description, image id and type.
 */
namespace MelriVik.Omni.Domain.DataModel.Base.Replication
{
    public class ReplHierarchyLeaf
    {
        public string Id { get; set; }
        public string HierarchyCode { get; set; }
        public int Type { get; set; }
        public string NodeId { get; set; }
        public string Description { get; set; }
        public string ImageId { get; set; }
        public bool IsDeleted { get; set; }
    }
}
