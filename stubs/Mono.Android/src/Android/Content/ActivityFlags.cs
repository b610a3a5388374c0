// Stand-in for Android.Content.ActivityFlags of Mono.Android (values as Android's Intent.FLAG_ACTIVITY_*).
namespace Android.Content
{
    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 0x1,
        ClearTask = 0x8000,
        ClearTop = 0x4000000,
        SingleTop = 0x20000000,
        NewTask = 0x10000000
    }
}
