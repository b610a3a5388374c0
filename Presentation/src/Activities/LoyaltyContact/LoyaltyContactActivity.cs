/*
 * Hosts the loyalty contact screen. On first creation it places a LoyaltyContactFragment in the
 * content area and hands it the launching intent's extras as its arguments. The back button and
 * the action-bar home arrow share one exit path, which depends on the current transaction. With no
 * transaction, or no contact on it, the activity just finishes. Otherwise it returns to the retail
 * POS screen.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Presentation.Activities.Base;
using Presentation.Utils;
using Android.Views;
using Android.Content;
using Presentation.Activities.RetailPos;
using AndroidX.Fragment.App;

namespace Presentation.Activities.LoyaltyContact
{
    [Activity(Label = "@string/LoyaltyContactTitle", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LoyaltyContactActivity : PosActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            // Assigned ahead of base.OnCreate so the flag is already set when the base creation
            // logic runs.
            HasConnectionBanner = true;
            base.OnCreate(bundle);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            // The fragment is added only on a fresh start. On recreation the fragment manager
            // restores the existing fragment, so adding it again would stack a duplicate.
            if (bundle == null)
            {
                LoyaltyContactFragment fragment = LoyaltyContactFragment.NewInstance();
                fragment.Arguments = Intent.Extras;

                FragmentTransaction transaction = SupportFragmentManager.BeginTransaction();
                transaction.Replace(ContentId, fragment);
                transaction.Commit();
            }
        }

        public override void OnBackPressed()
        {
            if (AppData.Transaction == null)
            {
                Finish();
            }
            else if (AppData.Transaction.LoyaltyContact == null)
            {
                Finish();
            }
            else
            {
                // A contact is attached, so RetailPosActivity is relaunched with SingleTop and
                // ClearTop. An existing instance is brought forward and the activities above it
                // are cleared, instead of a new instance being stacked.
                Intent intent = new Intent();
                intent.SetClass(this, typeof(RetailPosActivity));
                intent.AddFlags(ActivityFlags.SingleTop);
                intent.AddFlags(ActivityFlags.ClearTop);
                StartActivity(intent);
                Finish();
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // The up arrow goes through OnBackPressed so both exits follow the same
            // transaction-dependent rules.
            if (item.ItemId == Android.Resource.Id.Home)
            {
                OnBackPressed();
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }
    }
}
