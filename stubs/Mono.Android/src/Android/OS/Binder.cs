// Stand-in for Android.OS.Binder of Mono.Android (a window token).
namespace Android.OS
{
    public class Binder : Java.Lang.Object, IBinder
    {
    }
}
