using System.Collections.Generic;

namespace MelriVik.Omni.Domain.DataModel.Base.Replication
{
    /// <summary>
    /// Carries replicated discounts with the RecordsRemaining, LastKey and MaxKey counters; the
    /// constructor starts the list empty, so it is not null.
    /// </summary>
    public class ReplDiscountResponse
    {
        public int RecordsRemaining { get; set; }
        public string LastKey { get; set; }
        public string MaxKey { get; set; }
        public List<ReplDiscount> Discounts { get; set; }

        public ReplDiscountResponse()
        {
            Discounts = new List<ReplDiscount>();
        }
    }
}
