/*
 * Builds the loyalty contact screen's three-tab pager once a contact is known. The contact comes
 * from the first source that applies. The first source is the contact on the current transaction,
 * refetched if it is only an unknown placeholder. The second is a contact left in
 * AppData.ActivityData. The third is a search by the card id passed in the arguments. If none
 * applies, the pager gets no adapter. The ShowCoupons argument makes the pager open on the offers
 * tab.
 */
using Android.OS;
using Android.Views;
using Presentation.Activities.Base;
using AndroidX.ViewPager.Widget;
using Google.Android.Material.Tabs;
using Presentation.Utils;
using MelriVik.Omni.Domain.DataModel.Loyalty.Members;
using Presentation.Models;
using Presentation.Utils.Utils;
using MelriVik.Omni.Domain.DataModel.Loyalty.Members.SpecialCase;
using MelriVik.Omni.Domain.DataModel.Base.Base;
using System.Linq;

namespace Presentation.Activities.LoyaltyContact
{
    public class LoyaltyContactFragment : PosFragment
    {
        private TransactionModel transactionModel;
        private LoyaltyContactModel loyaltyContactModel;
        private ViewPager pager;
        private TabLayout tabLayout;
        private bool showCoupons;

        public static LoyaltyContactFragment NewInstance()
        {
            return new LoyaltyContactFragment();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            transactionModel = new TransactionModel(Activity);
            loyaltyContactModel = new LoyaltyContactModel(Activity);
            // Without a ShowCoupons argument, showCoupons stays false and the pager opens on the
            // details tab.
            if (Arguments != null && Arguments.ContainsKey("ShowCoupons"))
            {
                showCoupons = Arguments.GetBoolean("ShowCoupons");
            }

            View view = Utils.Utils.ViewUtils.Inflate(inflater, Resource.Layout.LoyaltyContactDetail_Fragment, null);

            pager = view.FindViewById<ViewPager>(Resource.Id.LoyaltyContactDetail_Pager);
            // Keeps up to two pages on each side alive, so all three tabs stay created while the
            // user switches between them.
            pager.OffscreenPageLimit = 2;
            tabLayout = view.FindViewById<TabLayout>(Resource.Id.LoyaltyContactDetail_TabLayout);

            tabLayout.SetBackgroundResource(Resource.Color.colorPrimary);
            tabLayout.SetTabTextColors(new Android.Graphics.Color(AndroidX.Core.Content.ContextCompat.GetColor(Activity, Resource.Color.accent)),
                new Android.Graphics.Color(AndroidX.Core.Content.ContextCompat.GetColor(Activity, Resource.Color.text_light)));
            tabLayout.TabMode = TabLayout.ModeScrollable;
            tabLayout.TabGravity = TabLayout.GravityCenter;

            // On API 21 and above the tabs take over the action bar's elevation and the bar is
            // flattened, so the shadow sits under the tabs.
            if ((int)Android.OS.Build.VERSION.SdkInt >= 21)
            {
                tabLayout.Elevation = (Activity as PosActivity).SupportActionBar.Elevation;
                (Activity as PosActivity).SupportActionBar.Elevation = 0;
            }

            LoadLoyaltyContact();

            return view;
        }

        /// <summary>
        /// async void, started from OnCreateView. The pager adapter is set only after any lookup
        /// completes.
        /// </summary>
        private async void LoadLoyaltyContact()
        {
            if (AppData.Transaction != null && AppData.Transaction.LoyaltyContact != null)
            {
                // An UnknownMemberContact on the transaction is resolved through its first card
                // id. A null or still-unknown result closes the activity. Otherwise the full
                // contact replaces the placeholder on the transaction.
                if (AppData.Transaction.LoyaltyContact is UnknownMemberContact)
                {
                    MemberContact contact = await loyaltyContactModel.GetLoyaltyContactByContactId(AppData.Transaction.LoyaltyContact.Cards[0].Id);

                    if (contact == null || contact is UnknownMemberContact)
                        Activity.Finish();
                    else
                    {
                        transactionModel.AddLoyaltyContactToTransaction(contact);
                        LoadLoyaltyContact(contact);
                    }
                }
                else
                    LoadLoyaltyContact(AppData.Transaction.LoyaltyContact);
            }
            else if (AppData.ActivityData is MemberContact)
            {
                // ActivityData is consumed once and then cleared, so a later screen does not pick
                // up the same contact.
                LoadLoyaltyContact(AppData.ActivityData as MemberContact);
                AppData.ActivityData = null;
            }
            else if (Arguments != null && Arguments.ContainsKey("LoyaltyContactCardId"))
            {
                // Searches with ContactSearchType.All using the passed card id and takes the first
                // match. No match, or an unknown contact, closes the activity.
                MemberContact contact = (await loyaltyContactModel.ContactSearch(ContactSearchType.All, Arguments.GetString("LoyaltyContactCardId"))).FirstOrDefault();

                if (contact == null || contact is UnknownMemberContact)
                    Activity.Finish();
                else
                    LoadLoyaltyContact(contact);
            }
        }

        private void LoadLoyaltyContact(MemberContact contact)
        {
            // A new adapter is built each time a contact is loaded. It uses ChildFragmentManager
            // because the pages are nested inside this fragment.
            pager.Adapter = new LoyaltyContactPagerAdapter(Activity, ChildFragmentManager, contact);
            tabLayout.SetupWithViewPager(pager);

            if (showCoupons)
            {
                // Index 1 is the offers and coupons page in LoyaltyContactPagerAdapter. Passing
                // false skips the scroll animation.
                pager.SetCurrentItem(1, false);
            }
        }
    }
}
