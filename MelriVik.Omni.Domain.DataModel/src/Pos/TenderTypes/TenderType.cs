/*
 * A tender type by id, with its name, function, over- and under-tender rules and over-tender
 * maximum.
 */
namespace MelriVik.Omni.Domain.DataModel.Pos.TenderTypes
{
    public class TenderType
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public TenderTypeFunction Function { get; set; }
        public bool AllowOverTender { get; set; }
        public decimal MaximumOverTenderAmount { get; set; }
        public bool AllowUnderTender { get; set; }

        public TenderType(string id)
        {
            // Only Id is set, so Function is None and both tendering flags are false.
            Id = id;
        }
    }
}
