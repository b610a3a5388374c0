/*
 * Holds one replicated barcode, tying its id to an item, variant and unit of measure, with a
 * blocked flag and a deletion flag.
 */
namespace MelriVik.Omni.Domain.DataModel.Base.Replication
{
    public class ReplBarcode
    {
        public string Id { get; set; }
        public string ItemId { get; set; }
        public string VariantId { get; set; }
        public string UnitOfMeasure { get; set; }
        public bool Blocked { get; set; }
        public string Description { get; set; }
        public bool IsDeleted { get; set; }
    }
}
