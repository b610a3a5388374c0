using System.Collections.Generic;

namespace MelriVik.Omni.Domain.DataModel.Base.Replication
{
    /// <summary>
    /// Carries replicated barcode mask segments with the RecordsRemaining, LastKey and MaxKey
    /// counters; the constructor starts the list empty, so a new response never holds a null list.
    /// </summary>
    public class ReplBarcodeMaskSegmentResponse
    {
        public int RecordsRemaining { get; set; }
        public string LastKey { get; set; }
        public string MaxKey { get; set; }
        public List<ReplBarcodeMaskSegment> BarcodeMaskSegments { get; set; }

        public ReplBarcodeMaskSegmentResponse()
        {
            BarcodeMaskSegments = new List<ReplBarcodeMaskSegment>();
        }
    }
}
