// Stand-in for Android.Graphics.Point of Mono.Android.
namespace Android.Graphics
{
    public class Point : Java.Lang.Object
    {
    }
}
