// Stand-in for Android.Util.DisplayMetrics of Mono.Android.
namespace Android.Util
{
    public class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels { get; set; }
    }
}
