using MelriVik.Omni.Domain.DataModel.Pos.Items;

namespace MelriVik.Omni.Domain.DataModel.Pos.Transactions.Calculators.Price
{
    /// <summary>
    /// Sets an item's price for a transaction.
    /// </summary>
    public abstract class PriceCalculator
    {
        public abstract RetailItem CalculateItemPrice(RetailItem item, RetailTransaction retailTransaction);
    }
}
