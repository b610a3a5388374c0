// Stand-in for Android.Util.DisplayMetrics of Mono.Android.
namespace Android.Util
{
    public class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels { get; set; } = 720;
        public int HeightPixels { get; set; } = 1280;
        public float Density { get; set; } = 1;
    }
}
