// Stand-in for Android.Graphics.Path of Mono.Android (nothing is drawn here).
namespace Android.Graphics
{
    public class Path : Java.Lang.Object
    {
    }
}
