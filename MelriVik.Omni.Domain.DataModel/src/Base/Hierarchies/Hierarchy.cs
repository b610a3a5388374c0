using System.Collections.Generic;

namespace MelriVik.Omni.Domain.DataModel.Base.Hierarchies
{
    /// <summary>
    /// A menu tree of nodes with item leafs.
    /// </summary>
    public class Hierarchy
    {
        public string Id { get; set; }
        public string Description { get; set; }
        public HierarchyType Type { get; set; }
        public List<HierarchyNode> Nodes { get; set; }
    }
}
