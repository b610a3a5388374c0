/*
 * Chooses which payment receipts print: none, customer, merchant, or both.
 */
namespace MelriVik.Omni.Domain.DataModel.Base.Printer
{
    public enum PrintPaymentReceiptCode
    {
        NoPrint = 0,
        Customer = 1,
        Merchant = 2,
        CustomerMerchant = 3
    }
}
