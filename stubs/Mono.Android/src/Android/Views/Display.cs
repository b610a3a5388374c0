// Stand-in for Android.Views.Display of Mono.Android: a phone screen of 720 x 1280 pixels.
using Android.Util;

namespace Android.Views
{
    public class Display : Java.Lang.Object
    {
        public void GetMetrics(DisplayMetrics outMetrics)
        {
            outMetrics.WidthPixels = 720;
            outMetrics.HeightPixels = 1280;
            outMetrics.Density = 1;
        }
    }
}
