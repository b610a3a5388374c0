/*
 * Loads one sales entry selected by the TransactionId and DocumentIdType arguments and shows it in
 * a RecyclerView through LoyaltyContactTransactionDetailAdapter. The fetch runs through
 * LoyaltyContactService with a new repository while a progress dialog is shown. An error is
 * reported through BaseModel and then closes the activity. The dialog is dismissed in every case.
 */
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Presentation.Activities.Base;
using Presentation.Adapters;
using MelriVik.Omni.Domain.DataModel.Base.SalesEntries;
using System;
using AndroidX.Core.View;
using Presentation.Utils.Utils;
using MelriVik.Omni.Domain.Services.Pos.LoyaltyContacts;
using MelriVik.Omni.Infrastructure.Data.Omniservice.Pos.LoyaltyContacts;
using Presentation.Models;
using MelriVik.Omni.GUIExtensions.Android.Dialog;

namespace Presentation.Activities.LoyaltyContactTransactionDetail
{
    public class LoyaltyContactTransactionDetailFragment : PosFragment
    {
        LoyaltyContactTransactionDetailAdapter adapter;
        RecyclerView list;
        string transactionId;
        DocumentIdType documentIdType;

        public static LoyaltyContactTransactionDetailFragment NewInstance()
        {
            return new LoyaltyContactTransactionDetailFragment();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Arguments must be set, as LoyaltyContactTransactionDetailActivity does from its
            // intent extras. DocumentIdType travels as an int and is cast back to the enum.
            transactionId = Arguments.GetString("TransactionId");
            documentIdType = (DocumentIdType)Arguments.GetInt("DocumentIdType");

            View view = ViewUtils.Inflate(inflater, Resource.Layout.LoyaltyContactTransactionDetail_Fragment, null);

            // The detail layout takes the action bar's elevation and the bar drops to zero, which
            // moves the shadow below the layout.
            ViewCompat.SetElevation(view.FindViewById(Resource.Id.LoyaltyContactTransactionDetail_Layout), (Activity as PosActivity).SupportActionBar.Elevation);
            (Activity as PosActivity).SupportActionBar.Elevation = 0;

            list = view.FindViewById<RecyclerView>(Resource.Id.LoyaltyContactTransactionDetail_List);
            list.SetLayoutManager(new LinearLayoutManager(Activity));
            // HasFixedSize is false, so the RecyclerView does not assume its size is unaffected by
            // adapter changes.
            list.HasFixedSize = false;
            list.AddItemDecoration(new DefaultItemDecoration(Resources.GetDimensionPixelSize(Resource.Dimension.default_item_spacing)));

            adapter = new LoyaltyContactTransactionDetailAdapter(Activity);
            list.SetAdapter(adapter);

            LoadTransaction();

            return view;
        }

        /// <summary>
        /// async void, called from OnCreateView. The adapter starts empty and receives its items
        /// when the await finishes.
        /// </summary>
        private async void LoadTransaction()
        {
            LoyaltyContactService service = new LoyaltyContactService();
            ILoyaltyContactRepository repository = new LoyaltyContactRepository();
            var dialog = new ProgressDialog(Activity);
            dialog.SetMessage(Resource.String.txtPleaseWait);
            dialog.Show();

            try
            {
                adapter.SetItems(await service.GetSalesEntryByIdAsync(repository, transactionId, documentIdType));
            }
            catch (Exception ex)
            {
                // The error is shown with showErrors enabled before the activity finishes, so the
                // user sees why the screen closed.
                await (new BaseModel(Activity, showErrors: true)).HandleUIExceptionAsync(ex, true);
                Activity.Finish();
            }
            finally
            {
                // Runs on both success and failure, so the progress dialog does not stay on
                // screen.
                dialog.Dismiss();
            }
        }
    }
}
