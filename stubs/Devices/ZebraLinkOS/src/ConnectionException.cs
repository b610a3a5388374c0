// Stand-in for Zebra.Sdk.Comm.ConnectionException of the Zebra Link-OS SDK.
namespace Zebra.Sdk.Comm
{
    public class ConnectionException : Exception
    {
        public ConnectionException(string message) : base(message)
        {
        }
    }
}
