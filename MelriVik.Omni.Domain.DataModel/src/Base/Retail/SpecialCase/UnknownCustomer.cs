/*
 * A Customer subtype that adds no members, so only its type sets it apart.
 */
using MelriVik.Omni.Domain.DataModel.Base.Retail;

namespace MelriVik.Omni.Domain.DataModel.Base.Retail.SpecialCase
{
    public class UnknownCustomer : Customer
    {
        public UnknownCustomer(string id) : base(id)
        {
        }
    }
}
