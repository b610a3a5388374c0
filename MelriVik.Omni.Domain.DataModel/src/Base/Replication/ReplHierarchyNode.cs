/*
 * Holds one replicated hierarchy node, linked to its hierarchy by HierarchyCode and to its parent
 * by ParentNode, with an indentation and separate numbers for child order and presentation order.
 */
namespace MelriVik.Omni.Domain.DataModel.Base.Replication
{
    public class ReplHierarchyNode
    {
        public string Id { get; set; }
        public string HierarchyCode { get; set; }
        public string ParentNode { get; set; }
        public string Description { get; set; }
        public string ImageId { get; set; }
        public int Indentation { get; set; }
        public int ChildrenOrder { get; set; }
        public int PresentationOrder { get; set; }
        public bool IsDeleted { get; set; }
    }
}
