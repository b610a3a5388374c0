namespace MelriVik.Omni.Domain.DataModel.Pos.Transactions
{
    /// <summary>
    /// Prices the sale lines of a transaction and works out its totals.
    /// </summary>
    public abstract class TransactionCalculator
    {
        public abstract TransactionActionResult TransactionCalc(RetailTransaction transaction);
    }
}
