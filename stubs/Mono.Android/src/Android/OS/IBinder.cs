// Stand-in for Android.OS.IBinder of Mono.Android.
namespace Android.OS
{
    public interface IBinder : Android.Runtime.IJavaObject
    {
    }
}
