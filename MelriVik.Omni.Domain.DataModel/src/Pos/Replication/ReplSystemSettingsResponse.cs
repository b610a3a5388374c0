/*
 * A page of replicated system settings, with the count of records remaining and the last and
 * maximum keys; the list starts empty, not null.
 */
using System.Collections.Generic;

namespace MelriVik.Omni.Domain.DataModel.Pos.Replication
{
    public class ReplSystemSettingsResponse
    {
        public int RecordsRemaining { get; set; }
        public string LastKey { get; set; }
        public string MaxKey { get; set; }
        public List<ReplSystemSettings> SystemSettings { get; set; }

        public ReplSystemSettingsResponse()
        {
            SystemSettings = new List<ReplSystemSettings>();
        }
    }
}
