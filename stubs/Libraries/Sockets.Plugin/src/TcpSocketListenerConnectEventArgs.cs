// Stand-in for rda.SocketsForPCL: Sockets.Plugin.TcpSocketListenerConnectEventArgs.
using Sockets.Plugin.Abstractions;
using System;

namespace Sockets.Plugin
{
    public class TcpSocketListenerConnectEventArgs : EventArgs
    {
        public ITcpSocketClient SocketClient { get; }

        public TcpSocketListenerConnectEventArgs(ITcpSocketClient socketClient)
        {
            SocketClient = socketClient;
        }
    }
}
