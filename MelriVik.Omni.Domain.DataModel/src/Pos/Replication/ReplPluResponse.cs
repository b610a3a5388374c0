/*
 * A page of replicated PLU entries, with the count of records remaining and the last and maximum
 * keys.
 */
using System.Collections.Generic;

namespace MelriVik.Omni.Domain.DataModel.Pos.Replication
{
    public class ReplPluResponse
    {
        public int RecordsRemaining { get; set; }
        public string LastKey { get; set; }
        public string MaxKey { get; set; }
        public List<ReplPlu> Plus { get; set; }

        public ReplPluResponse()
        {
            // Plus starts empty rather than null.
            Plus = new List<ReplPlu>();
        }
    }
}
