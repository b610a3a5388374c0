/*
 * Wraps one batch of replicated staff with a remaining-record count and two key strings; the
 * constructor starts Staff as an empty list.
 */
using System.Collections.Generic;

namespace MelriVik.Omni.Domain.DataModel.Base.Replication
{
    public class ReplStaffResponse
    {
        public int RecordsRemaining { get; set; }
        public string LastKey { get; set; }
        public string MaxKey { get; set; }
        public List<ReplStaff> Staff { get; set; }

        public ReplStaffResponse()
        {
            Staff = new List<ReplStaff>();
        }
    }
}
