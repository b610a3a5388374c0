// Stand-in for Android.OS.BuildVersionCodes of Mono.Android.
namespace Android.OS
{
    public enum BuildVersionCodes
    {
        Q = 29,
        R = 30
    }
}
