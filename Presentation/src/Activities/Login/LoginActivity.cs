/*
 * Hosts a LoginFragment and passes intent extras to it, both when the activity is first created
 * and when a new intent reaches the running activity.
 */
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.Fragment.App;
using Presentation.Activities.Base;

namespace Presentation.Activities.Login
{
    /// <summary>
    /// Orientation and screen-size changes are handled without recreating the activity, so the
    /// fragment is not rebuilt on rotation.
    /// </summary>
    [Activity(ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LoginActivity : PosActivity
    {
        const string LoginFragmentTag = "LoginFragmentTag";

        protected override int WindowBackgroundColor => Resource.Color.lightGray;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // On recreation the fragment manager restores the tagged fragment itself, so adding it
            // again here would duplicate it.
            if (bundle == null)
            {
                var fragment = LoginFragment.NewInstance();
                fragment.Arguments = this.Intent.Extras;
                var tx = SupportFragmentManager.BeginTransaction();
                tx.Replace(ContentId, fragment, LoginFragmentTag);
                tx.Commit();
            }
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            // The lookup uses the tag set in OnCreate; if no such fragment is found, the extras
            // are ignored.
            var fragment = SupportFragmentManager.FindFragmentByTag(LoginFragmentTag) as LoginFragment;
            fragment?.OpenInventoryWithUser(intent.Extras);
        }

        protected override void OnResume()
        {
            base.OnResume();
        }

        protected override void OnPause()
        {
            base.OnPause();
        }
    }
}
