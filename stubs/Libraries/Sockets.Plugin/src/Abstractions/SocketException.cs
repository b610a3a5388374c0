// Stand-in for rda.SocketsForPCL: Sockets.Plugin.Abstractions.SocketException, which wraps the
// platform's socket error and keeps its message.
using System;

namespace Sockets.Plugin.Abstractions
{
    public class SocketException : Exception
    {
        public SocketException(Exception innerException) : base(innerException.Message, innerException)
        {
        }
    }
}
