using MelriVik.Omni.Domain.DataModel.Pos.Items;

namespace MelriVik.Omni.Domain.DataModel.Pos.Transactions.Calculators.Tax
{
    /// <summary>
    /// Gives the tax percentage of an item in a transaction.
    /// </summary>
    public abstract class TaxCalculator
    {
        public abstract decimal GetItemTaxPercentage(RetailItem item, RetailTransaction retailTransaction);
    }
}
