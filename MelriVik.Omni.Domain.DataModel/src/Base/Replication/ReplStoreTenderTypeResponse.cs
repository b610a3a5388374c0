/*
 * Wraps one batch of replicated store tender types with the RecordsRemaining count and the LastKey
 * and MaxKey strings; the constructor starts StoreTenderTypes as an empty list.
 */
using System.Collections.Generic;

namespace MelriVik.Omni.Domain.DataModel.Base.Replication
{
    public class ReplStoreTenderTypeResponse
    {
        public int RecordsRemaining { get; set; }
        public string LastKey { get; set; }
        public string MaxKey { get; set; }
        public List<ReplStoreTenderType> StoreTenderTypes { get; set; }

        public ReplStoreTenderTypeResponse()
        {
            StoreTenderTypes = new List<ReplStoreTenderType>();
        }
    }
}
