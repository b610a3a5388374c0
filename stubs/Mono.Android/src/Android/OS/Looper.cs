// Stand-in for Android.OS.Looper of Mono.Android: the main looper is the device's UI thread.
namespace Android.OS
{
    public sealed class Looper : Java.Lang.Object
    {
        public static Looper MainLooper { get; } = new Looper();

        public static Looper MyLooper() => AndroidHost.UiThread.IsCurrent ? MainLooper : null;
    }
}
