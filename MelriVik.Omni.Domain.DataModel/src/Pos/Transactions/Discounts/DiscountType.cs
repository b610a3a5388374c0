/*
 * Kinds of DiscountLine: Manual is 0 and GrandTotal is 1.
 */
namespace MelriVik.Omni.Domain.DataModel.Pos.Transactions.Discounts
{
    public enum DiscountType
    {
        Manual,
        GrandTotal
    }
}
