// Stand-in for Android.Graphics.ColorFilter of Mono.Android.
namespace Android.Graphics
{
    public class ColorFilter : Java.Lang.Object
    {
    }
}
