/*
 * A Staff subtype that adds no members, so only its type sets it apart.
 */
using MelriVik.Omni.Domain.DataModel.Base.Setup;

namespace MelriVik.Omni.Domain.DataModel.Base.Setup.SpecialCase
{
    public class UnknownStaff : Staff
    {
        public UnknownStaff(string id) : base(id)
        {
        }
    }
}
