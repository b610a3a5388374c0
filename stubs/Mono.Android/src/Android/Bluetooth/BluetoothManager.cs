// Stand-in for Android.Bluetooth.BluetoothManager of Mono.Android.
namespace Android.Bluetooth
{
    public sealed class BluetoothManager : Java.Lang.Object
    {
        public BluetoothAdapter Adapter => BluetoothAdapter.DefaultAdapter;
    }
}
