namespace MelriVik.Omni.Domain.DataModel.Pos.Transactions
{
    /// <summary>
    /// A line of the back office's transaction journal (the back office does not offer it here).
    /// </summary>
    public class TransactionJournalEntry
    {
    }
}
