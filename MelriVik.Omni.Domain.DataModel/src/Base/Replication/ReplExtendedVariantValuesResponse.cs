using System.Collections.Generic;

namespace MelriVik.Omni.Domain.DataModel.Base.Replication
{
    /// <summary>
    /// Carries replicated extended variant values with the RecordsRemaining, LastKey and MaxKey
    /// counters; the constructor starts the list empty, so a new response never holds a null list.
    /// </summary>
    public class ReplExtendedVariantValuesResponse
    {
        public int RecordsRemaining { get; set; }
        public string LastKey { get; set; }
        public string MaxKey { get; set; }
        public List<ReplExtendedVariantValue> ExtendedVariantValue { get; set; }

        public ReplExtendedVariantValuesResponse()
        {
            ExtendedVariantValue = new List<ReplExtendedVariantValue>();
        }
    }
}
