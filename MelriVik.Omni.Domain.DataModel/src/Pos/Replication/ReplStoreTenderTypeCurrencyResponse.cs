/*
 * A page of replicated store tender type currencies, with the count of records remaining and the
 * last and maximum keys.
 */
using System.Collections.Generic;

namespace MelriVik.Omni.Domain.DataModel.Pos.Replication
{
    public class ReplStoreTenderTypeCurrencyResponse
    {
        public int RecordsRemaining { get; set; }
        public string LastKey { get; set; }
        public string MaxKey { get; set; }
        public List<ReplStoreTenderTypeCurrency> StoreTenderTypeCurrencies { get; set; }

        public ReplStoreTenderTypeCurrencyResponse()
        {
            // The list starts empty rather than null, so a page without records still has a list
            // to enumerate.
            StoreTenderTypeCurrencies = new List<ReplStoreTenderTypeCurrency>();
        }
    }
}
