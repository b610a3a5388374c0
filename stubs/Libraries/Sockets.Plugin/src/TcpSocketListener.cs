// Stand-in for rda.SocketsForPCL: Sockets.Plugin.TcpSocketListener, handed on to
// System.Net.Sockets.TcpListener. As in the package, it listens on every interface of this
// machine and raises ConnectionReceived for each client it accepts.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Sockets.Plugin
{
    public class TcpSocketListener : IDisposable
    {
        private TcpListener listener;

        public event EventHandler<TcpSocketListenerConnectEventArgs> ConnectionReceived;

        public Task StartListeningAsync(int port)
        {
            try
            {
                listener = new TcpListener(IPAddress.Any, port);
                listener.Start();
            }
            catch (System.Net.Sockets.SocketException ex)
            {
                listener = null;
                throw new Abstractions.SocketException(ex);
            }
            _ = AcceptAsync(listener);
            return Task.CompletedTask;
        }

        private async Task AcceptAsync(TcpListener tcpListener)
        {
            try
            {
                while (true)
                {
                    TcpClient client = await tcpListener.AcceptTcpClientAsync();
                    ConnectionReceived?.Invoke(this, new TcpSocketListenerConnectEventArgs(new TcpSocketClient(client)));
                }
            }
            catch (Exception) when (listener != tcpListener)
            {
                // Stopped: the pending accept ends with the listener.
            }
        }

        public Task StopListeningAsync()
        {
            TcpListener stopped = listener;
            listener = null;
            stopped?.Stop();
            return Task.CompletedTask;
        }

        public void Dispose()
        {
            StopListeningAsync();
        }
    }
}
