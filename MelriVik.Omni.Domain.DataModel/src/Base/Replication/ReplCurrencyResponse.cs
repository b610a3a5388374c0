using System.Collections.Generic;

namespace MelriVik.Omni.Domain.DataModel.Base.Replication
{
    /// <summary>
    /// Carries replicated currencies with the RecordsRemaining, LastKey and MaxKey counters; the
    /// constructor starts the list empty, so it is not null.
    /// </summary>
    public class ReplCurrencyResponse
    {
        public int RecordsRemaining { get; set; }
        public string LastKey { get; set; }
        public string MaxKey { get; set; }
        public List<ReplCurrency> Currencies { get; set; }

        public ReplCurrencyResponse()
        {
            Currencies = new List<ReplCurrency>();
        }
    }
}
