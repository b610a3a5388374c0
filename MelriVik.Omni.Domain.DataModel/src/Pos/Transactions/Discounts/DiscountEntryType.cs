namespace MelriVik.Omni.Domain.DataModel.Pos.Transactions.Discounts
{
    /// <summary>
    /// How a discount was entered: as an amount (Manual), as a percentage, or set by the line or an offer.
    /// </summary>
    public enum DiscountEntryType
    {
        Manual,
        AMOUNT = Manual,
        Percentage,
        Line,
        Automatic
    }
}
