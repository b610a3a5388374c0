// Stand-in for Android.Bluetooth.BluetoothDevice of Mono.Android.
namespace Android.Bluetooth
{
    public sealed class BluetoothDevice : Java.Lang.Object
    {
        internal BluetoothDevice(string address, string name)
        {
            Address = address;
            Name = name;
        }

        public string Address { get; }

        public string Name { get; }
    }
}
