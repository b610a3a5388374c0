/*
 * Wraps one batch of replicated staff permissions with the RecordsRemaining count and the LastKey
 * and MaxKey strings; the constructor makes Permissions an empty list, not null.
 */
using System.Collections.Generic;

namespace MelriVik.Omni.Domain.DataModel.Base.Replication
{
    public class ReplStaffPermissionResponse
    {
        public int RecordsRemaining { get; set; }
        public string LastKey { get; set; }
        public string MaxKey { get; set; }
        public List<ReplStaffPermission> Permissions { get; set; }

        public ReplStaffPermissionResponse()
        {
            Permissions = new List<ReplStaffPermission>();
        }
    }
}
