/*
 * Listens on a TCP port for a terminal to connect, keeps the most recent connected socket, and
 * exchanges ISO-8859-1 text requests and responses over it. StartTcpServerAsync must run before
 * any transaction, because the client is only set by the listener's connection handler.
 * ProcessTransactionAsync writes the whole request, then reads until the terminal goes quiet.
 * StopTcpServerAsync tears the listener down so it can be started again.
 */
using Sockets.Plugin;
using Sockets.Plugin.Abstractions;
using MelveDex.Domain;
using MelveDex.Domain.ExternalAccessoryManagement;
using System;
using System.Threading.Tasks;
using System.IO;
using System.Text;

namespace MelveDex.Plugin.Dalmero.iSMP.Switch
{
    public class DAL : IDAL
    {
        /// <summary>
        /// Null until the first connection arrives. Each later connection overwrites it, so only
        /// the newest socket is used.
        /// </summary>
        private ITcpSocketClient client;
        private TcpSocketListener listener;

        public DAL() { }

        /// <summary>
        /// Milliseconds of silence after a segment that end a response.
        /// </summary>
        internal int SocketTimeout { get; set; } = 150;

        /// <summary>
        /// The port the terminal connects to; the plugin sets it from its settings before InitAsync.
        /// </summary>
        public int ListenPort { get; set; } = 9599;

        /// <summary>
        /// Sending and receiving use the same client in strict order. With no connection it throws
        /// ExternalAccessoryUnplugged at once rather than waiting for one.
        /// </summary>
        public async Task<string> ProcessTransactionAsync(string request, PluginLogger pluginLogger)
        {
            if (client != null)
            {
                await SendRequestAsync(request, pluginLogger);
                return await ReceiveResponseAsync(pluginLogger);
            }
            throw new EAException(EAException.EAErrorCode.ExternalAccessoryUnplugged, "No PED connected on TCP");
        }

        private async Task<string> ReceiveResponseAsync(PluginLogger pluginLogger)
        {
            try
            {
                int bufferSize = 16384;
                var reader = new StreamReader(client.ReadStream, Encoding.GetEncoding("ISO8859-1"));
                var buffer = new char[bufferSize];
                var response = new StringBuilder();
                // This first read has no timeout, so it waits as long as the terminal takes to
                // start replying. A result of 0, meaning the stream ended, yields an empty string.
                int read = await reader.ReadAsync(buffer, 0, buffer.Length);
                // A response may come in several segments; it ends when none follows within SocketTimeout ms.
                while (read > 0)
                {
                    response.Append(buffer, 0, read);
                    using (var timeout = new CancellationTokenSource(SocketTimeout))
                    {
                        try
                        {
                            read = await reader.ReadAsync(buffer.AsMemory(), timeout.Token);
                        }
                        catch (OperationCanceledException)
                        {
                            // A timeout means the message is finished, not that reading failed.
                            // For example, segments 100 ms apart are joined, and a gap over 150 ms
                            // stops the loop.
                            read = 0;
                        }
                    }
                }
                var message = response.ToString();
                pluginLogger.Log(LoggingLevel.Debug, $"Received: {message}");
                return message;
            }
            catch (Exception exc)
            {
                pluginLogger.Log(LoggingLevel.Error, $"Error when receiving respons; DAL exception {exc.Message}");
                // Read failures are reported as ConnectionError, whereas send failures are
                // reported as ExternalAccessoryUnplugged.
                throw new EAException(EAException.EAErrorCode.ConnectionError, exc.Message, exc);
            }
        }

        private async Task SendRequestAsync(string request, PluginLogger pluginLogger)
        {
            try
            {
                var writer = new StreamWriter(client.WriteStream, Encoding.GetEncoding("ISO8859-1"));
                pluginLogger.Log(LoggingLevel.Trace, $"Sending: {request}");
                await writer.WriteAsync(request);
                // The StreamWriter buffers text, so the request may not reach the socket until it
                // is flushed.
                await writer.FlushAsync();
            }
            catch (Exception ex)
            {
                pluginLogger.Log(LoggingLevel.Error, $"Error when request is sent; DAL exception {ex.Message}");
                throw new EAException(EAException.EAErrorCode.ExternalAccessoryUnplugged, ex.Message, ex);
            }
        }

        public async Task StartTcpServerAsync(PluginLogger pluginLogger)
        {
            if (listener == null)
            {
                // ListenPort is read only here. A later change takes effect only after a stop and
                // a new start.
                int listenPort = ListenPort;
                listener = new TcpSocketListener();
                listener.ConnectionReceived += (object sender, TcpSocketListenerConnectEventArgs args) =>
                {
                    client = args.SocketClient;
                    pluginLogger.Log(LoggingLevel.Info, "PED connected on TCP.");
                    return;
                };

                try
                {
                    await listener.StartListeningAsync(listenPort);
                    pluginLogger.Log(LoggingLevel.Info, "Tcp Listener is started on port (" + listenPort + ")");
                }
                catch (SocketException ex)
                {
                    pluginLogger.Log(LoggingLevel.Error, ex.Message);
                    // A port already in use is logged and swallowed. The listener field stays set,
                    // so later calls skip setup.
                    if (ex.Message.ToLower().Contains("already in use"))
                    {
                        pluginLogger.Log(LoggingLevel.Info, "Tcp Listener has already started on port (" + listenPort + ")");
                    }
                    else
                    {
                        throw;
                    }
                }
                
            }
        }

        public async Task StopTcpServerAsync()
        {
            if (listener != null)
            {
                // Clearing the field lets StartTcpServerAsync build a new listener. The client
                // field is left as it was.
                await listener.StopListeningAsync();
                listener.Dispose();
                listener = null;
            }
        }
    }
}
