namespace MelriVik.Omni.Domain.DataModel.Pos.Transactions
{
    /// <summary>
    /// The result of an action on a transaction.
    /// </summary>
    public class TransactionActionResult
    {
    }
}
