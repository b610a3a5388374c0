// Stand-in for Android.Views.WindowManagerFlags of Mono.Android.
namespace Android.Views
{
    [Flags]
    public enum WindowManagerFlags
    {
        NotFocusable = 8,
        KeepScreenOn = 128
    }
}
