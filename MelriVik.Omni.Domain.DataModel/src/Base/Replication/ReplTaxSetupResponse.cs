/*
 * Wraps one batch of replicated tax setups with a remaining-record count and two key strings; the
 * constructor starts TaxSetups empty.
 */
using System.Collections.Generic;

namespace MelriVik.Omni.Domain.DataModel.Base.Replication
{
    public class ReplTaxSetupResponse
    {
        public int RecordsRemaining { get; set; }
        public string LastKey { get; set; }
        public string MaxKey { get; set; }
        public List<ReplTaxSetup> TaxSetups { get; set; }

        public ReplTaxSetupResponse()
        {
            TaxSetups = new List<ReplTaxSetup>();
        }
    }
}
