/*
 * A segment of a BarcodeMask, with its number, length, BarcodeSegmentType and a count of decimals.
 */
namespace MelriVik.Omni.Domain.DataModel.Pos.Barcodes
{
    public class BarcodeMaskSegment
    {
        public int Id { get; set; }
        public int Number { get; set; }
        public int Length { get; set; }
        public BarcodeSegmentType SegmentType { get; set; }
        public int Decimals { get; set; }
    }
}
