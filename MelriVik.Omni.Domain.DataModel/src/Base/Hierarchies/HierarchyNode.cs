/*
 * Holds one node of a menu hierarchy, which nests child nodes in Nodes and item leaves in Leafs,
 * each pointing back through ParentNode.
 */
using System.Collections.Generic;

namespace MelriVik.Omni.Domain.DataModel.Base.Hierarchies
{
    public class HierarchyNode
    {
        public string Id { get; set; }
        public string ParentNode { get; set; }
        public string Description { get; set; }
        public string ImageId { get; set; }
        public List<HierarchyLeaf> Leafs { get; set; }
        public List<HierarchyNode> Nodes { get; set; }
    }
}
