/*
 * One payment on a sales entry: a tender type name and an amount.
 */
namespace MelriVik.Omni.Domain.DataModel.Base.SalesEntries
{
    public class SalesEntryPayment
    {
        public string TenderType { get; set; }
        public decimal Amount { get; set; }
    }
}
