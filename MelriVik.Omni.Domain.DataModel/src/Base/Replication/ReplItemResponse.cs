/*
 * Wraps one batch of replicated items with a remaining-record count and two key strings; the
 * constructor starts Items as an empty list.
 */
using System.Collections.Generic;

namespace MelriVik.Omni.Domain.DataModel.Base.Replication
{
    public class ReplItemResponse
    {
        public int RecordsRemaining { get; set; }
        public string LastKey { get; set; }
        public string MaxKey { get; set; }
        public List<ReplItem> Items { get; set; }

        public ReplItemResponse()
        {
            Items = new List<ReplItem>();
        }
    }
}
