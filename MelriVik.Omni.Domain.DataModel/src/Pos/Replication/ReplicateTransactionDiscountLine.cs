/*
 * A discount line of a replicated transaction, tied to a line through LineNo, holding periodic
 * discount data and a percent and amount.
 */
namespace MelriVik.Omni.Domain.DataModel.Pos.Replication
{
    public class ReplicateTransactionDiscountLine
    {
        public string Id { get; set; }
        public int LineNo { get; set; }
        public int No { get; set; }
        public int PeriodicDiscType { get; set; }
        public string Description { get; set; }
        public int DiscountType { get; set; }
        public string PeriodicDiscGroup { get; set; }
        public decimal DiscountPercent { get; set; }
        public decimal DiscountAmonut { get; set; }

        /// <summary>
        /// Only Id is set; the numbers start at 0 and the strings at null.
        /// </summary>
        public ReplicateTransactionDiscountLine(string id)
        {
            Id = id;
        }
    }
}
