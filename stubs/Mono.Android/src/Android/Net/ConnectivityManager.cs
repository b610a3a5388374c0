// Stand-in for Android.Net.ConnectivityManager of Mono.Android: the network is the device's setting.
namespace Android.Net
{
    public class ConnectivityManager : Java.Lang.Object
    {
        public NetworkInfo ActiveNetworkInfo => AndroidHost.Device.NetworkConnected ? new NetworkInfo() : null;
    }
}
