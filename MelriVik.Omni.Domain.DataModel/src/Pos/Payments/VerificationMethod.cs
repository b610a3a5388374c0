/*
 * How a Payment's card holder was verified; None is 0, the default.
 */
namespace MelriVik.Omni.Domain.DataModel.Pos.Payments
{
    public enum VerificationMethod
    {
        None,
        Signature,
        Pin,
        OnDevice
    }
}
