// Stand-in for Android.Views.MotionEventActions of Mono.Android.
namespace Android.Views
{
    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2
    }
}
