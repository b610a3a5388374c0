using System.Collections.Generic;

namespace MelriVik.Omni.Domain.DataModel.Base.Replication
{
    /// <summary>
    /// Carries replicated hierarchies with the RecordsRemaining, LastKey and MaxKey counters; the
    /// constructor starts the list empty, so it is not null.
    /// </summary>
    public class ReplHierarchyResponse
    {
        public int RecordsRemaining { get; set; }
        public string LastKey { get; set; }
        public string MaxKey { get; set; }
        public List<ReplHierarchy> Hierarchies { get; set; }

        public ReplHierarchyResponse()
        {
            Hierarchies = new List<ReplHierarchy>();
        }
    }
}
