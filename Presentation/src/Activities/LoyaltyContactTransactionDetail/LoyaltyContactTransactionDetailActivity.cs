/*
 * Hosts a single transaction detail fragment and gives it the launching intent's extras as its
 * arguments. From them the fragment reads which sales entry to show. The home arrow finishes the
 * activity.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;
using Presentation.Activities.Base;
using Presentation.Utils;

namespace Presentation.Activities.LoyaltyContactTransactionDetail
{
    [Activity(ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LoyaltyContactTransactionDetailActivity : PosActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            HasConnectionBanner = true;
            base.OnCreate(bundle);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            // Added only on first creation. On recreation the fragment manager restores the
            // existing fragment.
            if (bundle == null)
            {
                LoyaltyContactTransactionDetailFragment fragment = LoyaltyContactTransactionDetailFragment.NewInstance();
                fragment.Arguments = Intent.Extras;

                FragmentTransaction transaction = SupportFragmentManager.BeginTransaction();
                transaction.Replace(ContentId, fragment);
                transaction.Commit();
            }
        }

        /// <summary>
        /// Replaces the base activity's window background color with the background color resource.
        /// </summary>
        protected override int WindowBackgroundColor
        {
            get { return Resource.Color.background; }
        }

        /// <summary>
        /// Home finishes the activity, and the menu item is still passed on to the base
        /// implementation.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home)
            {
                Finish();
            }
            return base.OnOptionsItemSelected(item);
        }
    }
}
