namespace MelriVik.Omni.Domain.Services.Pos.Transactions
{
    /// <summary>
    /// Marks the repositories that keep transactions, locally or on the back office.
    /// </summary>
    public interface ITransactionRepository
    {
    }
}
