// Stand-in for Android.App.ActivityManager of Mono.Android: the device runs one task, always in front.
namespace Android.App
{
    public class ActivityManager : Java.Lang.Object
    {
        public void MoveTaskToFront(int taskId, MoveTaskFlags flags)
        {
        }
    }
}
