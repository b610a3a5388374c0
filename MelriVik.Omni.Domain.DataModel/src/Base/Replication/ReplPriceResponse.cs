/*
 * Wraps one batch of replicated prices with a remaining-record count and two key strings; the
 * constructor starts Prices as an empty list.
 */
using System.Collections.Generic;

namespace MelriVik.Omni.Domain.DataModel.Base.Replication
{
    public class ReplPriceResponse
    {
        public int RecordsRemaining { get; set; }
        public string LastKey { get; set; }
        public string MaxKey { get; set; }
        public List<ReplPrice> Prices { get; set; }

        public ReplPriceResponse()
        {
            Prices = new List<ReplPrice>();
        }
    }
}
