// Stand-in for Android.Graphics.Typeface of Mono.Android (nothing is drawn here).
namespace Android.Graphics
{
    public class Typeface : Java.Lang.Object
    {
    }
}
