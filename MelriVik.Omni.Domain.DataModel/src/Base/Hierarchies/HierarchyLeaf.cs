/*
 * Holds one item leaf of a menu hierarchy: its id, parent node id, description, image id and a
 * numeric type.
 */
namespace MelriVik.Omni.Domain.DataModel.Base.Hierarchies
{
    public class HierarchyLeaf
    {
        public string Id { get; set; }
        public string ParentNode { get; set; }
        public string Description { get; set; }
        public string ImageId { get; set; }
        public int Type { get; set; }
    }
}
