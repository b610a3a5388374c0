/*
 * Holds one tax percent as replicated, keyed by a business tax group and product tax group pair.
 */
namespace MelriVik.Omni.Domain.DataModel.Base.Replication
{
    public class ReplTaxSetup
    {
        public string BusinessTaxGroup { get; set; }
        public string ProductTaxGroup { get; set; }
        public decimal TaxPercent { get; set; }
        public bool IsDeleted { get; set; }
    }
}
