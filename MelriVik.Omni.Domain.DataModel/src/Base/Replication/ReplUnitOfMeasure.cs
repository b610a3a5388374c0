/*
 * Holds one unit of measure as replicated, with long and short descriptions and an int
 * UnitDecimals.
 */
namespace MelriVik.Omni.Domain.DataModel.Base.Replication
{
    public class ReplUnitOfMeasure
    {
        public string Id { get; set; }
        public string Description { get; set; }
        public string ShortDescription { get; set; }
        public int UnitDecimals { get; set; }
        public bool IsDeleted { get; set; }
    }
}
