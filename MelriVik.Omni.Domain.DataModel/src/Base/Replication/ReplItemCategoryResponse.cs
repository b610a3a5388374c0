/*
 * Wraps one batch of replicated item categories with the RecordsRemaining count and the LastKey
 * and MaxKey strings; the constructor makes ItemCategories an empty list, not null.
 */
using System.Collections.Generic;

namespace MelriVik.Omni.Domain.DataModel.Base.Replication
{
    public class ReplItemCategoryResponse
    {
        public int RecordsRemaining { get; set; }
        public string LastKey { get; set; }
        public string MaxKey { get; set; }
        public List<ReplItemCategory> ItemCategories { get; set; }

        public ReplItemCategoryResponse()
        {
            ItemCategories = new List<ReplItemCategory>();
        }
    }
}
