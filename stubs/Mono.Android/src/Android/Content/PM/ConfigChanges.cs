// Stand-in for Android.Content.PM.ConfigChanges of Mono.Android.
namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 128,
        ScreenSize = 1024
    }
}
