/*
 * Tells whether a sales entry's Id is a receipt number or an order number.
 */
namespace MelriVik.Omni.Domain.DataModel.Base.SalesEntries
{
    public enum DocumentIdType
    {
        Receipt,
        Order
    }
}
