/*
 * Holds one permission entry with a declared value type and an untyped Value; Staff counts it only
 * when Value is a boxed bool true.
 */
namespace MelriVik.Omni.Domain.DataModel.Base.Setup
{
    public class StaffPermission
    {
        public PermissionEntry Entry { get; set; }
        public PermissionType Type { get; set; }
        public object Value { get; set; }

        public StaffPermission(PermissionEntry entry)
        {
            Entry = entry;
        }
    }
}
