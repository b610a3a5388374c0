using MelriVik.Omni.Domain.DataModel.Base.Setup;

namespace MelriVik.Omni.Domain.DataModel.Pos.Transactions.Discounts
{
    /// <summary>
    /// A discount given on a sale line, as the calculation breaks it down.
    /// </summary>
    public class DiscountLine : Discount
    {
        public DiscountType Type { get; set; }
        public string Description { get; set; }
        public int LineNumber { get; set; }

        public DiscountLine()
        {
        }

        public DiscountLine(DiscountType type, Currency currency, decimal amount, decimal percentage, string description, DiscountEntryType entryType)
            : base(currency, amount, percentage, entryType)
        {
            Type = type;
            Description = description;
        }
    }
}
