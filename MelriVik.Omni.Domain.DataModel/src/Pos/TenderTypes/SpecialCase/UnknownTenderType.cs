/*
 * A TenderType with only the given id, Function None, and tendering flags false.
 */
using MelriVik.Omni.Domain.DataModel.Pos.TenderTypes;

namespace MelriVik.Omni.Domain.DataModel.Pos.TenderTypes.SpecialCase
{
    public class UnknownTenderType : TenderType
    {
        public UnknownTenderType(string id) : base(id)
        {
        }
    }
}
