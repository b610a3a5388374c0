/*
 * Authorisation states of a Payment; EFTAuthorizationStatus shares the first three values.
 */
namespace MelriVik.Omni.Domain.DataModel.Pos.Payments
{
    public enum AuthorizationStatus
    {
        Authorized,
        Invalid,
        Active,
        ManuallyAuthorized,
        ManuallyUnauthorized
    }
}
