namespace MelriVik.Omni.Domain.DataModel.Base.Setup
{
    /// <summary>
    /// Type of a staff permission's value.
    /// </summary>
    public enum PermissionType
    {
        TypeBool,
        TypeDecimal,
        TypeString,
        TypeInt
    }
}
