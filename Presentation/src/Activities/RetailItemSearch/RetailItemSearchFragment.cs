using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using MelveDex.Domain.ExternalAccessoryManagement;
using MelriVik.Omni.Domain.DataModel.Pos.Items.SpecialCase;
using Presentation.Activities.Base;
using Presentation.Activities.RetailScanLookup;
using Presentation.Adapters;
using Presentation.Models;
using Presentation.Utils.Utils;

namespace Presentation.Activities.RetailItemSearch
{
    /// <summary>
    /// Searches items by text, or takes a scanned barcode; the tapped or scanned item is shown in
    /// the scan look-up, from where it is added to the sale.
    /// </summary>
    public class RetailItemSearchFragment : PosFragment
    {
        private RetailItemModel itemModel;
        private TransactionModel transactionModel;
        private RetailItemSearchAdapter adapter;
        private EditText searchText;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Set while the view is built, before the first scan can reach BarcodeScanned.
            HasBarcodeScanner = true;
            itemModel = new RetailItemModel(Activity);
            transactionModel = new TransactionModel(Activity);

            View view = ViewUtils.Inflate(inflater, Resource.Layout.fragment_retail_item_search, null);
            searchText = view.FindViewById<EditText>(Resource.Id.itemSearchText);
            view.FindViewById<Button>(Resource.Id.itemSearchButton).Click += (sender, args) => Search();

            // The host must be a RetailScanLookupActivity; with any other host the cast gives null
            // and a tap throws. A tapped result is added as the item object itself.
            adapter = new RetailItemSearchAdapter(Activity, item =>
                (Activity as RetailScanLookupActivity).ShowItem(item, () => transactionModel.AddItemToRetailTransaction(item)));
            var list = view.FindViewById<RecyclerView>(Resource.Id.itemSearchList);
            list.SetLayoutManager(new LinearLayoutManager(Activity));
            list.SetAdapter(adapter);
            return view;
        }

        private async void Search()
        {
            // Blank or whitespace text runs no search and leaves the previous results listed.
            if (!string.IsNullOrWhiteSpace(searchText.Text))
            {
                adapter.SetItems(await itemModel.RetailItemSearch(searchText.Text.Trim()));
            }
        }

        protected override async void BarcodeScanned(string code, BarcodeType type)
        {
            var result = await itemModel.GetRetailItemByBarcode(code);
            // A code with no result or an unknown item is ignored without a message. Confirming
            // adds by the scanned code, not by the item shown, so it is looked up again then.
            if (result != null && !(result.RetailItem is UnknownRetailItem))
            {
                (Activity as RetailScanLookupActivity).ShowItem(result.RetailItem, async () => await itemModel.AddItemToTransactionByItemBarcode(code));
            }
        }
    }
}
