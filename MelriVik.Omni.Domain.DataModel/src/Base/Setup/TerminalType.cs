namespace MelriVik.Omni.Domain.DataModel.Base.Setup
{
    /// <summary>
    /// Kinds of terminal; a transaction-free terminal takes no income or expense lines.
    /// </summary>
    public enum TerminalType
    {
        Normal,
        TransactionFree = 3
    }
}
