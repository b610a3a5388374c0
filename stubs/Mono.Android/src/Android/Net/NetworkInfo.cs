// Stand-in for Android.Net.NetworkInfo of Mono.Android: a network that is up.
namespace Android.Net
{
    public class NetworkInfo : Java.Lang.Object
    {
        public bool IsConnected => true;

        public bool IsConnectedOrConnecting => true;
    }
}
