/*
 * Holds one replicated hierarchy header: id, description and type as an integer rather than a
 * HierarchyType.
 */
namespace MelriVik.Omni.Domain.DataModel.Base.Replication
{
    public class ReplHierarchy
    {
        public string Id { get; set; }
        public string Description { get; set; }
        public int Type { get; set; }
        public bool IsDeleted { get; set; }
    }
}
