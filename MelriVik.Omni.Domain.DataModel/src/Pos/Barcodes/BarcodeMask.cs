using System.Collections.Generic;

namespace MelriVik.Omni.Domain.DataModel.Pos.Barcodes
{
    /// <summary>
    /// The layout of barcodes that carry an item with its price or quantity.
    /// </summary>
    public class BarcodeMask
    {
        public int Id { get; set; }
        public string Prefix { get; set; }
        public List<BarcodeMaskSegment> Segments { get; set; }

        public BarcodeMask()
        {
            Segments = new List<BarcodeMaskSegment>();
        }
    }
}
