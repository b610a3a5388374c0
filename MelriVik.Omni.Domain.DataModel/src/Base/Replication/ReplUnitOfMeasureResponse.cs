/*
 * Wraps one batch of replicated units of measure with the RecordsRemaining count and the LastKey
 * and MaxKey strings; the constructor makes UnitOfMeasures an empty list.
 */
using System.Collections.Generic;

namespace MelriVik.Omni.Domain.DataModel.Base.Replication
{
    public class ReplUnitOfMeasureResponse
    {
        public int RecordsRemaining { get; set; }
        public string LastKey { get; set; }
        public string MaxKey { get; set; }
        public List<ReplUnitOfMeasure> UnitOfMeasures { get; set; }

        public ReplUnitOfMeasureResponse()
        {
            UnitOfMeasures = new List<ReplUnitOfMeasure>();
        }
    }
}
