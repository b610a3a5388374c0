/*
 * An exception with no members of its own, named for under-tendering not allowed.
 */
namespace MelriVik.Omni.Domain.DataModel.Pos.Payments.Exception
{
    public class UndertenderingNotAllowedException : System.Exception
    {
    }
}
