// Stand-in for Android.Bluetooth.BluetoothAdapter of Mono.Android: the paired devices are the device's setting.
namespace Android.Bluetooth
{
    public sealed class BluetoothAdapter : Java.Lang.Object
    {
        public static BluetoothAdapter DefaultAdapter { get; } = new BluetoothAdapter();

        public bool IsEnabled => AndroidHost.Device.BluetoothEnabled;

        public ICollection<BluetoothDevice> BondedDevices => AndroidHost.Device.BondedBluetoothDevices.Select(x => new BluetoothDevice(x.Key, x.Value)).ToList();
    }
}
