/*
 * Holds one item category record as replicated: an id, a description and a deletion flag.
 */
namespace MelriVik.Omni.Domain.DataModel.Base.Replication
{
    public class ReplItemCategory
    {
        public string Id { get; set; }
        public string Description { get; set; }
        public bool IsDeleted { get; set; }
    }
}
