/*
 * Distinguishes network-connection changes from server-connection changes.
 */
namespace Presentation.Utils
{
    public enum NetworkChangeSource
    {
        NetworkConnection,
        ServerConnection
    }
}
