namespace MelriVik.Omni.Domain.DataModel.Pos.Transactions
{
    /// <summary>
    /// A transaction of the back office's journal (the back office does not offer it here).
    /// </summary>
    public class JournalTransaction
    {
    }
}
