// Stand-in for Google.Android.Material.AppBar.AppBarLayout (Xamarin.Google.Android.Material); the app imports
// the namespace only.
using Android.Content;
using Android.Util;
using Android.Widget;

namespace Google.Android.Material.AppBar
{
    public class AppBarLayout : LinearLayout
    {
        public AppBarLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
