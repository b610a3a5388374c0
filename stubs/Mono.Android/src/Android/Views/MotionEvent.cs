// Stand-in for Android.Views.MotionEvent of Mono.Android: the device sends a Down for each tap.
namespace Android.Views
{
    public class MotionEvent : Java.Lang.Object
    {
        internal MotionEvent(MotionEventActions action)
        {
            Action = action;
        }

        public MotionEventActions Action { get; }
    }
}
