/*
 * A Terminal subtype that adds no members, so only its type sets it apart.
 */
using MelriVik.Omni.Domain.DataModel.Base.Setup;

namespace MelriVik.Omni.Domain.DataModel.Base.Setup.SpecialCase
{
    public class UnknownTerminal : Terminal
    {
        public UnknownTerminal(string id) : base(id)
        {
        }
    }
}
