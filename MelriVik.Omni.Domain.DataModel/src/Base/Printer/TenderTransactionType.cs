/*
 * Tells whether a tender is a payment, a refund or a void.
 */
namespace MelriVik.Omni.Domain.DataModel.Base.Printer
{
    public enum TenderTransactionType
    {
        Payment = 0,
        Refund = 1,
        Void = 2
    }
}
