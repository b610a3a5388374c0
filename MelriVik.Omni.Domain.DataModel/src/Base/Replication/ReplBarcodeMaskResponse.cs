/*
 * Carries replicated barcode masks with the RecordsRemaining, LastKey and MaxKey counters; the
 * constructor starts the list empty, so it is not null after construction.
 */
using System.Collections.Generic;

namespace MelriVik.Omni.Domain.DataModel.Base.Replication
{
    public class ReplBarcodeMaskResponse
    {
        public int RecordsRemaining { get; set; }
        public string LastKey { get; set; }
        public string MaxKey { get; set; }
        public List<ReplBarcodeMask> BarcodeMasks { get; set; }

        public ReplBarcodeMaskResponse()
        {
            BarcodeMasks = new List<ReplBarcodeMask>();
        }
    }
}
