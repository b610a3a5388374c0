/*
 * An exception with no members of its own, named for over-tendering not allowed.
 */
namespace MelriVik.Omni.Domain.DataModel.Pos.Payments.Exception
{
    public class OvertenderingNotAllowedException : System.Exception
    {
    }
}
