/*
 * Holds one replicated barcode mask, keyed by an integer id: the mask pattern, its type, a prefix,
 * a symbology number and a number series.
 */
namespace MelriVik.Omni.Domain.DataModel.Base.Replication
{
    public class ReplBarcodeMask
    {
        public int Id { get; set; }
        public string Mask { get; set; }
        public int MaskType { get; set; }
        public string Description { get; set; }
        public string Prefix { get; set; }
        public int Symbology { get; set; }
        public string NumberSeries { get; set; }
        public bool IsDeleted { get; set; }
    }
}
