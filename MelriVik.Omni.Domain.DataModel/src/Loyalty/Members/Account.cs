/*
 * A member's loyalty account with its id, point balance and Scheme; MemberContact.FormatPoints
 * reads the balance.
 */
using MelriVik.Omni.Domain.DataModel.Loyalty.Setup;

namespace MelriVik.Omni.Domain.DataModel.Loyalty.Members
{
    /// <summary>
    /// A member's loyalty account.
    /// </summary>
    public class Account
    {
        public string Id { get; set; }
        public decimal PointBalance { get; set; }
        public Scheme Scheme { get; set; }
    }
}
