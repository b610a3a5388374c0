/*
 * Wires the member search screen in OnCreateView. The search button sends the trimmed text to
 * LoyaltyContactModel with ContactSearchType.All, and the adapter shows what comes back. Tapping a
 * row stores that member in AppData.ActivityData and starts LoyaltyContactActivity with an intent
 * that carries no extras. AppData.ActivityData therefore has to be set before StartActivity is
 * called.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using MelriVik.Omni.Domain.DataModel.Loyalty.Members;
using Presentation.Activities.Base;
using Presentation.Activities.LoyaltyContact;
using Presentation.Adapters;
using Presentation.Models;
using Presentation.Utils;
using Presentation.Utils.Utils;

namespace Presentation.Activities.LoyaltyContactSearch
{
    /// <summary>
    /// Searches loyalty members by any of their details; the tapped member opens on the member
    /// screen.
    /// </summary>
    public class LoyaltyContactSearchFragment : PosFragment
    {
        /// <summary>
        /// Created in OnCreateView, so Search depends on the view having been created first.
        /// </summary>
        private LoyaltyContactModel loyaltyContactModel;
        private LoyaltyContactSearchAdapter adapter;
        private EditText searchText;

        public static LoyaltyContactSearchFragment NewInstance()
        {
            return new LoyaltyContactSearchFragment();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            loyaltyContactModel = new LoyaltyContactModel(Activity);

            View view = ViewUtils.Inflate(inflater, Resource.Layout.fragment_loyalty_contact_search, null);
            searchText = view.FindViewById<EditText>(Resource.Id.loyaltyContactSearchText);
            view.FindViewById<Button>(Resource.Id.loyaltyContactSearchButton).Click += (sender, args) => Search();

            adapter = new LoyaltyContactSearchAdapter(contact =>
            {
                // The member screen takes the member handed over through ActivityData.
                AppData.ActivityData = contact;
                // The intent names only the target activity; the member reaches it through
                // ActivityData, which is set just before this.
                Intent intent = new Intent();
                intent.SetClass(Activity, typeof(LoyaltyContactActivity));
                StartActivity(intent);
            });
            var list = view.FindViewById<RecyclerView>(Resource.Id.loyaltyContactSearchList);
            list.SetLayoutManager(new LinearLayoutManager(Activity));
            list.SetAdapter(adapter);
            return view;
        }

        private async void Search()
        {
            // Whitespace-only input starts no search, and the previous results stay in the list.
            if (!string.IsNullOrWhiteSpace(searchText.Text))
            {
                // Each search replaces the adapter's items with the new results.
                adapter.SetItems(await loyaltyContactModel.ContactSearch(ContactSearchType.All, searchText.Text.Trim()));
            }
        }
    }
}
