/*
 * A discount held as a Money amount and a percentage, with the way it was entered.
 */
using MelriVik.Omni.Domain.DataModel.Base.Retail;
using MelriVik.Omni.Domain.DataModel.Base.Setup;

namespace MelriVik.Omni.Domain.DataModel.Pos.Transactions.Discounts
{
    /// <summary>
    /// A discount given as an amount or a percentage.
    /// </summary>
    public class Discount
    {
        public DiscountEntryType EntryType { get; set; }
        public decimal Percentage { get; set; }
        public Money Amount { get; set; }

        /// <summary>
        /// Chains to the full constructor with a zero amount, a null currency, zero percent and
        /// Manual entry.
        /// </summary>
        public Discount() : this(null, decimal.Zero, decimal.Zero, DiscountEntryType.Manual)
        {
        }

        public Discount(Currency currency, decimal amount, decimal percentage, DiscountEntryType entryType)
        {
            // Amount is always built as a Money, even when the currency is null.
            Amount = new Money(amount, currency);
            Percentage = percentage;
            EntryType = entryType;
        }
    }
}
