/*
 * Holds one replicated variant value of an item: its dimensions, a code, the value and a logical
 * order.
 */
namespace MelriVik.Omni.Domain.DataModel.Base.Replication
{
    public class ReplExtendedVariantValue
    {
        public string ItemId { get; set; }
        public string Dimensions { get; set; }
        public string Code { get; set; }
        public string Value { get; set; }
        public int LogicalOrder { get; set; }
        public bool IsDeleted { get; set; }
    }
}
