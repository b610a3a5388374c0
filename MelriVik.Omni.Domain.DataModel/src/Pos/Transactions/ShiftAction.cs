namespace MelriVik.Omni.Domain.DataModel.Pos.Transactions
{
    /// <summary>
    /// What a shift entry does with the drawer: puts a float in, or takes money out.
    /// </summary>
    public enum ShiftAction
    {
        FloatEntry,
        DropNoSale
    }
}
