// Stand-in for AndroidX.AppCompat.App.AppCompatActivity (Xamarin.AndroidX.AppCompat): adds the action bar,
// which a theme named ...NoActionBar leaves out.
using Android.App;

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity
    {
        ActionBar supportActionBar;

        public ActionBar SupportActionBar => GetType().GetCustomAttributes(typeof(ActivityAttribute), true).Cast<ActivityAttribute>().Any(a => a.Theme?.EndsWith("NoActionBar") == true)
            ? null
            : supportActionBar ??= new ActionBar();
    }
}
