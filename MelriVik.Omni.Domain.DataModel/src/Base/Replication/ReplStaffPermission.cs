/*
 * Holds one staff permission as replicated, with Type as an int and Value as a string.
 */
namespace MelriVik.Omni.Domain.DataModel.Base.Replication
{
    public class ReplStaffPermission
    {
        public int Id { get; set; }
        public string StaffId { get; set; }
        public int Type { get; set; }
        public string Value { get; set; }
        public bool IsDeleted { get; set; }
    }
}
