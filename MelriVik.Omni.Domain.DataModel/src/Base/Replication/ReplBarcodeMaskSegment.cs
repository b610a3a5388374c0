/*
 * Holds one segment of a replicated barcode mask, linked to its mask by MaskId, with number,
 * length, segment type, decimals and a character.
 */
namespace MelriVik.Omni.Domain.DataModel.Base.Replication
{
    public class ReplBarcodeMaskSegment
    {
        public int Id { get; set; }
        public int MaskId { get; set; }
        public int Number { get; set; }
        public int Length { get; set; }
        public int SegmentType { get; set; }
        public int Decimals { get; set; }
        public string Char { get; set; }
        public bool IsDeleted { get; set; }
    }
}
