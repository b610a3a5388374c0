/*
 * Whether a Payment is a payment, a refund or a void; Payment is 0.
 */
namespace MelriVik.Omni.Domain.DataModel.Pos.Payments
{
    public enum PaymentTransactionType
    {
        Payment,
        Refund,
        Void
    }
}
