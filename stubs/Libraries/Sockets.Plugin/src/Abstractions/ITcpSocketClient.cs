// Stand-in for rda.SocketsForPCL: Sockets.Plugin.Abstractions.ITcpSocketClient (called members only).
using System.IO;

namespace Sockets.Plugin.Abstractions
{
    public interface ITcpSocketClient
    {
        Stream ReadStream { get; }
        Stream WriteStream { get; }
    }
}
