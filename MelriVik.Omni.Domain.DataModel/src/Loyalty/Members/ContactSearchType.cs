/*
 * Fields a contact search can match: all of them, phone or email.
 */
namespace MelriVik.Omni.Domain.DataModel.Loyalty.Members
{
    public enum ContactSearchType
    {
        All,
        Phone,
        Email
    }
}
