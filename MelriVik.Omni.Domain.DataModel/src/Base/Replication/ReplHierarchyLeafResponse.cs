using System.Collections.Generic;

namespace MelriVik.Omni.Domain.DataModel.Base.Replication
{
    /// <summary>
    /// Carries replicated hierarchy leaves with the RecordsRemaining, LastKey and MaxKey counters;
    /// the constructor starts the list empty, so it is not null.
    /// </summary>
    public class ReplHierarchyLeafResponse
    {
        public int RecordsRemaining { get; set; }
        public string LastKey { get; set; }
        public string MaxKey { get; set; }
        public List<ReplHierarchyLeaf> Leafs { get; set; }

        public ReplHierarchyLeafResponse()
        {
            Leafs = new List<ReplHierarchyLeaf>();
        }
    }
}
