// Not an Android type: the device's Bluetooth state that the stand-in reads. The device and tests set it.
namespace AndroidHost
{
    public static partial class Device
    {
        public static bool BluetoothEnabled { get; set; } = true;

        // The paired devices, address to name.
        public static Dictionary<string, string> BondedBluetoothDevices { get; } = new Dictionary<string, string>();
    }
}
