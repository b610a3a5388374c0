using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using MelveDex.Domain.ExternalAccessoryManagement;
using Presentation.Activities.Base;
using Presentation.Adapters;
using Presentation.Models;
using Presentation.Utils.Utils;

namespace Presentation.Activities.RetailItemSearch
{
    /// <summary>
    /// Searches items by text, or takes a scanned barcode; the tapped item is added to the sale
    /// and the screen closes.
    /// </summary>
    public class RetailItemSearchFragment : PosFragment
    {
        private RetailItemModel itemModel;
        private TransactionModel transactionModel;
        private RetailItemSearchAdapter adapter;
        private EditText searchText;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            HasBarcodeScanner = true;
            itemModel = new RetailItemModel(Activity);
            transactionModel = new TransactionModel(Activity);

            View view = ViewUtils.Inflate(inflater, Resource.Layout.fragment_retail_item_search, null);
            searchText = view.FindViewById<EditText>(Resource.Id.itemSearchText);
            view.FindViewById<Button>(Resource.Id.itemSearchButton).Click += (sender, args) => Search();

            adapter = new RetailItemSearchAdapter(Activity, item =>
            {
                transactionModel.AddItemToRetailTransaction(item);
                Activity.Finish();
            });
            var list = view.FindViewById<RecyclerView>(Resource.Id.itemSearchList);
            list.SetLayoutManager(new LinearLayoutManager(Activity));
            list.SetAdapter(adapter);
            return view;
        }

        private async void Search()
        {
            if (!string.IsNullOrWhiteSpace(searchText.Text))
            {
                adapter.SetItems(await itemModel.RetailItemSearch(searchText.Text.Trim()));
            }
        }

        protected override async void BarcodeScanned(string code, BarcodeType type)
        {
            await itemModel.AddItemToTransactionByItemBarcode(code);
            Activity.Finish();
        }
    }
}
