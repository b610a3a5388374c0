// Stand-in for Zebra.Sdk.Comm.TcpConnection of the Zebra Link-OS SDK; the log is kept under "<address>:<port>".
namespace Zebra.Sdk.Comm
{
    public class TcpConnection : ConnectionA
    {
        public const int DEFAULT_ZPL_TCP_PORT = 9100;

        public TcpConnection(string address, int port) : base(address + ":" + port)
        {
        }
    }
}
