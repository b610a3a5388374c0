/*
 * An exception with no members of its own, named for an over-tender limit.
 */
namespace MelriVik.Omni.Domain.DataModel.Pos.Payments.Exception
{
    public class OvertenderingExceedsAllowedLimitException : System.Exception
    {
    }
}
