// Stand-in for Android.Util.Base64Flags of Mono.Android.
namespace Android.Util
{
    [Flags]
    public enum Base64Flags
    {
        Default = 0
    }
}
