/*
 * A system setting by id with its text value and an IsDeleted flag.
 */
namespace MelriVik.Omni.Domain.DataModel.Pos.Replication
{
    public class ReplSystemSettings
    {
        public string Id { get; set; }
        public string Value { get; set; }
        public bool IsDeleted { get; set; }
    }
}
