// Stand-in for AndroidX.Core.View.ViewCompat (Xamarin.AndroidX.Core).
namespace AndroidX.Core.View
{
    public class ViewCompat : Java.Lang.Object
    {
        public static void SetElevation(Android.Views.View view, float elevation)
        {
            if (view != null)
            {
                view.Elevation = elevation;
            }
        }
    }
}
