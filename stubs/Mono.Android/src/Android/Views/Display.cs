// Stand-in for Android.Views.Display of Mono.Android: a phone screen 720 pixels wide.
using Android.Util;

namespace Android.Views
{
    public class Display : Java.Lang.Object
    {
        public void GetMetrics(DisplayMetrics outMetrics)
        {
            outMetrics.WidthPixels = 720;
        }
    }
}
