// Stand-in for rda.SocketsForPCL: Sockets.Plugin.TcpSocketClient, an accepted connection.
using Sockets.Plugin.Abstractions;
using System.IO;
using System.Net.Sockets;

namespace Sockets.Plugin
{
    public class TcpSocketClient : ITcpSocketClient
    {
        private readonly NetworkStream stream;

        internal TcpSocketClient(TcpClient client)
        {
            stream = client.GetStream();
        }

        public Stream ReadStream => stream;

        public Stream WriteStream => stream;
    }
}
