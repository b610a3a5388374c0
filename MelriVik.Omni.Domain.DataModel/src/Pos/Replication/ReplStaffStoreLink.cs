/*
 * Links a staff member to a store, with a DefaultHospType and an IsDeleted flag.
 */
namespace MelriVik.Omni.Domain.DataModel.Pos.Replication
{
    public class ReplStaffStoreLink
    {
        public string StoreId { get; set; }
        public string StaffId { get; set; }
        public string DefaultHospType { get; set; }
        public bool IsDeleted { get; set; }
    }
}
