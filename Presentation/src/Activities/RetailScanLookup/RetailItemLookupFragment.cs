/*
 * Shows one item's detail on the scan look-up screen. The name and the add button are filled at
 * once, and Load then fills the price, stock and cross-sell lists asynchronously. The item and the
 * add action are given by whoever creates the fragment through NewInstance. Tapping a cross-sell
 * item asks the hosting RetailScanLookupActivity to show that item, with an add action that puts
 * it on the current transaction.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using MelriVik.Omni.Domain.DataModel.Base.Retail;
using MelriVik.Omni.Domain.DataModel.Pos.Items;
using Presentation.Activities.Base;
using Presentation.Adapters;
using Presentation.Models;
using Presentation.Utils;
using Presentation.Utils.Utils;

namespace Presentation.Activities.RetailScanLookup
{
    /// <summary>
    /// One item's checked price, its stock per store and its cross-sell items. Add puts it on the
    /// sale and closes the screen; a tapped cross-sell item is looked up in turn.
    /// </summary>
    public class RetailItemLookupFragment : PosFragment
    {
        private RetailItem item;
        private Action addToSale;

        /// <summary>
        /// The item and the add action are set straight into fields, and this method is the only
        /// place in the file that sets them.
        /// </summary>
        public static RetailItemLookupFragment NewInstance(RetailItem item, Action addToSale)
        {
            return new RetailItemLookupFragment { item = item, addToSale = addToSale };
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = ViewUtils.Inflate(inflater, Resource.Layout.fragment_retail_item_lookup, null);
            view.FindViewById<TextView>(Resource.Id.itemLookupName).Text = item.Description;
            view.FindViewById<Button>(Resource.Id.itemLookupAdd).Click += (sender, args) =>
            {
                // The add action runs first, and then the whole hosting activity closes, not just
                // this fragment.
                addToSale();
                Activity.Finish();
            };

            var stockAdapter = new RetailItemStockAdapter();
            // The host is cast to RetailScanLookupActivity. The add action builds its own
            // TransactionModel only when it runs, and adds the cross-sell item with the model's
            // defaults.
            var crossSellAdapter = new RetailItemCrossSellAdapter(crossSellItem =>
                (Activity as RetailScanLookupActivity).ShowItem(crossSellItem, () => new TransactionModel(Activity).AddItemToRetailTransaction(crossSellItem)));
            SetList(view.FindViewById<RecyclerView>(Resource.Id.itemLookupStock), stockAdapter);
            SetList(view.FindViewById<RecyclerView>(Resource.Id.itemLookupCrossSell), crossSellAdapter);
            Load(view.FindViewById<TextView>(Resource.Id.itemLookupPrice), stockAdapter, crossSellAdapter);
            return view;
        }

        private void SetList(RecyclerView list, RecyclerView.Adapter adapter)
        {
            list.SetLayoutManager(new LinearLayoutManager(Activity));
            list.SetAdapter(adapter);
        }

        /// <summary>
        /// Price, stock and cross-sell come from the server; the stores are the replicated ones.
        /// </summary>
        private async void Load(TextView price, RetailItemStockAdapter stockAdapter, RetailItemCrossSellAdapter crossSellAdapter)
        {
            var itemModel = new RetailItemModel(Activity);
            var store = AppData.TerminalGetCurrent(Activity).Store;
            // The checked price comes back as a bare amount, so it is wrapped in Money with the
            // current terminal store's currency.
            var checkedPrice = new Money(await itemModel.ItemPriceCheck(item), store.Currency);
            price.Text = string.Format(GetString(Resource.String.ItemPrice), checkedPrice.RoundForDisplay(true, DecimalUtils.GetDecimalFormat(Activity)));
            // The variant id is null when no variant is selected. The stores from TerminalModel
            // are passed along with the stock rows.
            stockAdapter.SetItems(await itemModel.RetailItemsInStockGet(item.Id, item.SelectedVariant?.Id), new TerminalModel(Activity).GetStores());
            // The three server calls run one after another, each awaited, so a slow price check
            // delays the stock and cross-sell lists.
            crossSellAdapter.SetItems(await itemModel.GetCrossSellItems(store.Id, item.Id));
        }
    }
}
