/*
 * A MemberContact that holds only the given id, plus the empty lists the base constructor sets.
 */
using MelriVik.Omni.Domain.DataModel.Loyalty.Members;

namespace MelriVik.Omni.Domain.DataModel.Loyalty.Members.SpecialCase
{
    public class UnknownMemberContact : MemberContact
    {
        public UnknownMemberContact(string id)
        {
            Id = id;
        }
    }
}
