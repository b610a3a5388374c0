/*
 * Two states of a transaction: still open, or concluded.
 */
namespace MelriVik.Omni.Domain.DataModel.Pos.Transactions
{
    public enum TransactionStatus
    {
        Open,
        Concluded
    }
}
