namespace MelriVik.Omni.Domain.DataModel.Base.Setup
{
    /// <summary>
    /// Staff permissions, numbered as the STAFFPERMISSION table stores them.
    /// </summary>
    public enum PermissionEntry
    {
        SalesDiscount,
        DiscountPerLine,
        TotalDiscount,
        MixMatchDiscount,
        PriceChange,
        RemoveLine,
        VoidTransaction,
        ReturnTransaction,
        ReturnNoSale,
        OpenDrawer,
        DropDeclaration,
        CashDeclaration,
        SuspendTransaction,
        VoidLine,
        ReturnInTransaction,
        ManagerPrivileges
    }
}
