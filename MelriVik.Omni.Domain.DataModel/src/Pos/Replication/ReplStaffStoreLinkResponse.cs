/*
 * A page of replicated staff-to-store links, with the count of records remaining and the last and
 * maximum keys; the list starts empty, not null.
 */
using System.Collections.Generic;

namespace MelriVik.Omni.Domain.DataModel.Pos.Replication
{
    public class ReplStaffStoreLinkResponse
    {
        public int RecordsRemaining { get; set; }
        public string LastKey { get; set; }
        public string MaxKey { get; set; }
        public List<ReplStaffStoreLink> StaffStoreLinks { get; set; }

        public ReplStaffStoreLinkResponse()
        {
            StaffStoreLinks = new List<ReplStaffStoreLink>();
        }
    }
}
