using System.Collections.Generic;

namespace MelriVik.Omni.Domain.DataModel.Base.Replication
{
    /// <summary>
    /// Carries replicated barcodes with the RecordsRemaining, LastKey and MaxKey counters; the
    /// constructor starts the list empty, so it is not null.
    /// </summary>
    public class ReplBarcodeResponse
    {
        public int RecordsRemaining { get; set; }
        public string LastKey { get; set; }
        public string MaxKey { get; set; }
        public List<ReplBarcode> Barcodes { get; set; }

        public ReplBarcodeResponse()
        {
            Barcodes = new List<ReplBarcode>();
        }
    }
}
