/*
 * A page of replicated terminals, with the count of records remaining and the last and maximum
 * keys; the list starts empty.
 */
using System.Collections.Generic;

namespace MelriVik.Omni.Domain.DataModel.Pos.Replication
{
    public class ReplTerminalResponse
    {
        public int RecordsRemaining { get; set; }
        public string LastKey { get; set; }
        public string MaxKey { get; set; }
        public List<ReplTerminal> Terminals { get; set; }

        public ReplTerminalResponse()
        {
            Terminals = new List<ReplTerminal>();
        }
    }
}
