/*
 * Shows a member's past purchases in a list and opens a purchase's lines on tap. OnCreateView
 * builds the adapter with a tap callback that starts the detail activity, wires the list and
 * progress bar, then starts LoadTransactions. LoadTransactions hides the list behind the progress
 * bar, fills the member's cached sales entries if needed and passes them to the adapter. Both
 * views must be found before LoadTransactions runs, because ShowLoadingIndicator changes both.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Presentation.Activities.Base;
using AndroidX.RecyclerView.Widget;
using Presentation.Adapters;
using Android.Widget;
using MelriVik.Omni.Domain.DataModel.Loyalty.Members;
using MelriVik.Omni.Domain.DataModel.Base.SalesEntries;
using MelriVik.Omni.Domain.Services.Pos.LoyaltyContacts;
using MelriVik.Omni.Infrastructure.Data.Omniservice.Pos.LoyaltyContacts;
using Presentation.Utils.Utils;
using Presentation.Dialogs;
using Presentation.Activities.LoyaltyContactTransactionDetail;
using Presentation.Models;
using MelriVik.Omni.Domain.DataModel.Base.Base;
using Android.App;

namespace Presentation.Activities.LoyaltyContact
{
    /// <summary>
    /// Lists the member's past purchases, newest first by the member's ordering; tapping one opens
    /// its lines.
    /// </summary>
    public class LoyaltyContactTransactionFragment : PosFragment
    {
        /// <summary>
        /// Set only through NewInstance and read in LoadTransactions; a null member or one with no
        /// cards fails inside its try block, so the error goes to the error handler instead of
        /// escaping.
        /// </summary>
        MemberContact loyaltyContact;
        RecyclerView transactionList;
        private ProgressBar progressIndicator;
        private LoyaltyContactTransactionAdapter adapter;

        public static LoyaltyContactTransactionFragment NewInstance(MemberContact contact)
        {
            LoyaltyContactTransactionFragment fragment = new LoyaltyContactTransactionFragment();
            fragment.loyaltyContact = contact;
            return fragment;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = ViewUtils.Inflate(inflater, Resource.Layout.LoyaltyContactTransactions_Fragment, null);

            // The callback gets the tapped entry and passes its id and id type to the detail
            // activity, which loads the lines itself.
            adapter = new LoyaltyContactTransactionAdapter(transactionForDisplay =>
            {             
                PosProgressDialog progress = new PosProgressDialog(Activity);
                progress.SetMessage(Resources.GetString(Resource.String.txtPleaseWait));
                progress.Show();
                progress.Dismiss();

                Intent intent = new Intent();
                intent.SetClass(Activity, typeof(LoyaltyContactTransactionDetailActivity));
                // Id and id type together identify the document; the type is passed as an int and
                // cast back in the detail fragment.
                intent.PutExtra("TransactionId", transactionForDisplay.Id);
                intent.PutExtra("DocumentIdType", (int)transactionForDisplay.IdType);
                StartActivity(intent);
            });

            transactionList = view.FindViewById<RecyclerView>(Resource.Id.LoyaltyContactTransactions_List);
            // Lets the RecyclerView skip re-measuring itself when the adapter content changes.
            transactionList.HasFixedSize = true;
            transactionList.SetLayoutManager(new LinearLayoutManager(Activity));
            transactionList.AddItemDecoration(new DefaultItemDecoration(Resources.GetDimensionPixelSize(Resource.Dimension.default_item_spacing)));
            transactionList.SetAdapter(adapter);

            // Must be assigned before LoadTransactions, which shows this indicator and hides the
            // list.
            progressIndicator = view.FindViewById<ProgressBar>(Resource.Id.LoyaltyContactTransactions_ProgressIndicator);

            LoadTransactions();

            return view;
        }

        /// <summary>
        /// As an async void method it runs to its first await and then returns, so OnCreateView
        /// hands back the view while the fetch is still running.
        /// </summary>
        private async void LoadTransactions()
        {
            LoyaltyContactService service = new LoyaltyContactService();
            ILoyaltyContactRepository repository = new LoyaltyContactRepository();
            // Called before the try block, so the finally block always has a matching call that
            // reveals the list again.
            ShowLoadingIndicator(true);            
            try
            {
                // Fetched only when the member has no cached entries, capped at 20, and stored on
                // the member for reuse. An empty result is fetched again next time.
                if (loyaltyContact.SalesEntries == null || loyaltyContact.SalesEntries.Count == 0)
                {
                    loyaltyContact.SalesEntries = await service.GetSalesEntriesByCardIdAsync(repository, loyaltyContact.Cards[0].Id, 20);
                }
                // Fed from the member's ordering, whether the entries were already cached or just
                // fetched, so a cached member skips the service call.
                adapter.SetItems(loyaltyContact.TransactionOrderedByDate);
            }
            catch(System.Exception ex)
            {
                // Errors are shown to the user; the list still becomes visible through the finally
                // block, possibly empty.
                await (new BaseModel(Activity, showErrors: true)).HandleUIExceptionAsync(ex, true);
            }
            finally
            {
                ShowLoadingIndicator(false);
            }
        }

        /// <summary>
        /// Switches between the two states: in each, one of the list and the progress bar is
        /// visible and the other is gone.
        /// </summary>
        private void ShowLoadingIndicator(bool show)
        {
            if (show)
            {
                transactionList.Visibility = ViewStates.Gone;
                progressIndicator.Visibility = ViewStates.Visible;
            }
            else
            {
                transactionList.Visibility = ViewStates.Visible;
                progressIndicator.Visibility = ViewStates.Gone;
            }
        }
    }
}
