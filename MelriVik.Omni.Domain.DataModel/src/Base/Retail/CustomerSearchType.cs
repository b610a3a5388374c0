/*
 * Names four ways a customer search can be keyed: number, email, name or phone.
 */
namespace MelriVik.Omni.Domain.DataModel.Base.Retail
{
    public enum CustomerSearchType
    {
        CustomerNo,
        Email,
        Name,
        PhoneNumber
    }
}
