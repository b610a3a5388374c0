/*
 * Builds a tabbed search screen where the user looks up either a loyalty member contact or a
 * customer. It styles the TabLayout, moves the action bar's shadow onto the tabs, and gives the
 * ViewPager a LoyaltyOrCustomerPagerAdapter. That adapter's feature flag decides how many tabs
 * appear.
 */
using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;
using Google.Android.Material.Tabs;
using Presentation.Activities.Base;
using Presentation.Utils;
using Presentation.Utils.Utils;

namespace Presentation.Activities.LoyaltyOrCustomer
{
    public class LoyaltyOrCustomerFragment : PosFragment
    {
        private ViewPager pager;
        private TabLayout tabLayout;

        public static LoyaltyOrCustomerFragment NewInstance()
        {
            return new LoyaltyOrCustomerFragment();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = ViewUtils.Inflate(inflater, Resource.Layout.LoyaltyOrCustomer_Fragment, null);

            pager = view.FindViewById<ViewPager>(Resource.Id.LoyaltyOrCustomer_Pager);
            tabLayout = view.FindViewById<TabLayout>(Resource.Id.LoyaltyOrCustomer_TabLayout);

            tabLayout.SetBackgroundResource(Resource.Color.colorPrimary);
            // Unselected tab text uses the accent color and selected tab text uses the light text
            // color. The tabs scroll and are centered.
            tabLayout.SetTabTextColors(new Android.Graphics.Color(AndroidX.Core.Content.ContextCompat.GetColor(Activity, Resource.Color.accent)),
                new Android.Graphics.Color(AndroidX.Core.Content.ContextCompat.GetColor(Activity, Resource.Color.text_light)));
            tabLayout.TabMode = TabLayout.ModeScrollable;
            tabLayout.TabGravity = TabLayout.GravityCenter;

            // On API 21 and above the tabs take the action bar's elevation and the bar is set to
            // zero, so a single shadow appears below the tabs.
            if ((int)Android.OS.Build.VERSION.SdkInt >= 21)
            {
                tabLayout.Elevation = (this.Activity as PosActivity).SupportActionBar.Elevation;
                (this.Activity as PosActivity).SupportActionBar.Elevation = 0;
            }

            // ChildFragmentManager is used because the search pages are nested inside this
            // fragment.
            pager.Adapter = new LoyaltyOrCustomerPagerAdapter(Activity, ChildFragmentManager);
            tabLayout.SetupWithViewPager(pager);

            return view;
        }
    }
}
