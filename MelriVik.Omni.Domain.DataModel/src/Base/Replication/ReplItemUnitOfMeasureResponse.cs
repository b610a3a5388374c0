/*
 * Wraps one batch of replicated item units of measure with the RecordsRemaining count and the
 * LastKey and MaxKey strings; the constructor makes ItemUnitOfMeasures an empty list.
 */
using System.Collections.Generic;

namespace MelriVik.Omni.Domain.DataModel.Base.Replication
{
    public class ReplItemUnitOfMeasureResponse
    {
        public int RecordsRemaining { get; set; }
        public string LastKey { get; set; }
        public string MaxKey { get; set; }
        public List<ReplItemUnitOfMeasure> ItemUnitOfMeasures { get; set; }

        public ReplItemUnitOfMeasureResponse()
        {
            ItemUnitOfMeasures = new List<ReplItemUnitOfMeasure>();
        }
    }
}
