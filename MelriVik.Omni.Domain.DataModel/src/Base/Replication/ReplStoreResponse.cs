/*
 * Wraps one batch of replicated stores with a remaining-record count and two key strings; the
 * constructor starts Stores as an empty list.
 */
using System.Collections.Generic;

namespace MelriVik.Omni.Domain.DataModel.Base.Replication
{
    public class ReplStoreResponse
    {
        public int RecordsRemaining { get; set; }
        public string LastKey { get; set; }
        public string MaxKey { get; set; }
        public List<ReplStore> Stores { get; set; }

        public ReplStoreResponse()
        {
            Stores = new List<ReplStore>();
        }
    }
}
