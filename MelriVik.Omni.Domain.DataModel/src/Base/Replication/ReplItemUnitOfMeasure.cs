/*
 * Holds one item-to-unit link as replicated: item, unit code, decimal quantity per unit and two
 * flags.
 */
namespace MelriVik.Omni.Domain.DataModel.Base.Replication
{
    public class ReplItemUnitOfMeasure
    {
        public string ItemId { get; set; }
        public string Code { get; set; }
        public decimal QtyPrUOM { get; set; }
        public bool Selection { get; set; }
        public bool IsDeleted { get; set; }
    }
}
