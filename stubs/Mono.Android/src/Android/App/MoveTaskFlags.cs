// Stand-in for Android.App.MoveTaskFlags of Mono.Android.
namespace Android.App
{
    [Flags]
    public enum MoveTaskFlags
    {
        WithHome = 1
    }
}
