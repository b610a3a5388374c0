// Stand-in for Android.Graphics.RectF of Mono.Android (nothing is drawn here).
namespace Android.Graphics
{
    public class RectF : Java.Lang.Object
    {
    }
}
