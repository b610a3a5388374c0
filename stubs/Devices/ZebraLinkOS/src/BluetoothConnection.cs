// Stand-in for Zebra.Sdk.Comm.BluetoothConnection of the Zebra Link-OS SDK.
namespace Zebra.Sdk.Comm
{
    public class BluetoothConnection : ConnectionA
    {
        public BluetoothConnection(string macAddress) : base(macAddress)
        {
        }
    }
}
