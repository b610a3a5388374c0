namespace MelriVik.Omni.Domain.DataModel.Pos.Replication
{
    /// <summary>
    /// Authorisation status of an EFT tender line; the first members line up with AuthorizationStatus.
    /// </summary>
    public enum EFTAuthorizationStatus
    {
        Authorized,
        Invalid,
        Active,
        Failed
    }
}
