/*
 * Wraps one batch of replicated product groups with the RecordsRemaining count and the LastKey and
 * MaxKey strings; the constructor starts ProductGroups empty.
 */
using System.Collections.Generic;

namespace MelriVik.Omni.Domain.DataModel.Base.Replication
{
    public class ReplProductGroupResponse
    {
        public int RecordsRemaining { get; set; }
        public string LastKey { get; set; }
        public string MaxKey { get; set; }
        public List<ReplProductGroup> ProductGroups { get; set; }

        public ReplProductGroupResponse()
        {
            ProductGroups = new List<ReplProductGroup>();
        }
    }
}
