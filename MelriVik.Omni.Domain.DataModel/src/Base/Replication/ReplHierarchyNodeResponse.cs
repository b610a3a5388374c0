using System.Collections.Generic;

namespace MelriVik.Omni.Domain.DataModel.Base.Replication
{
    /// <summary>
    /// Carries replicated hierarchy nodes with the RecordsRemaining, LastKey and MaxKey counters;
    /// the constructor starts the list empty, so it is not null.
    /// </summary>
    public class ReplHierarchyNodeResponse
    {
        public int RecordsRemaining { get; set; }
        public string LastKey { get; set; }
        public string MaxKey { get; set; }
        public List<ReplHierarchyNode> Nodes { get; set; }

        public ReplHierarchyNodeResponse()
        {
            Nodes = new List<ReplHierarchyNode>();
        }
    }
}
