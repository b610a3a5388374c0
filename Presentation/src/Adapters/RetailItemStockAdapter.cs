/*
 * Lists an item's stock per store: each row shows the quantity, coloured by whether stock is
 * positive, plus the store's description and address. SetItems takes the inventory rows and a
 * store list in one call. Binding finds each row's store by matching StoreId to Store.Id. Rows
 * follow the order of the inventory list; the store list only supplies names and addresses.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using MelriVik.Omni.Domain.DataModel.Base.Retail;
using Presentation.Utils.Utils;
using Android.Widget;
using Android.Graphics;
using AndroidX.Core.Content;
using MelriVik.Omni.Domain.DataModel.Base.Requests;
using System.Globalization;
using MelriVik.Omni.Domain.DataModel.Base.Setup;
using System.Linq;

namespace Presentation.Adapters
{
    public class RetailItemStockAdapter : RecyclerView.Adapter
    {
        private List<InventoryResponse> items;
        /// <summary>
        /// Lookup list for store details. It must be non-null whenever there are rows, because
        /// binding searches it with FirstOrDefault.
        /// </summary>
        private List<Store> stores;

        public RetailItemStockAdapter()
        {
        }

        /// <summary>
        /// Both lists are kept as given, not copied, and every row is redrawn.
        /// </summary>
        public void SetItems(List<InventoryResponse> items, List<Store> stores)
        {
            this.items = items;
            this.stores = stores;
            NotifyDataSetChanged();
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            InventoryResponse item = items[position];
            RetailItemStockViewHolder itemHolder = holder as RetailItemStockViewHolder;
            if (item != null && itemHolder != null)
            {
                // The format always shows the integer part and up to 29 fraction digits with no
                // trailing zeros, so 5 shows as "5" and 2.5 shows as "2.5". The output uses the
                // culture's number decimal separator.
                itemHolder.ItemStock.Text = item.QtyInventory.ToString("0.#############################", CultureInfo.CurrentCulture);
                // Quantities above zero use the main text color, while zero or negative quantities
                // such as 0 or -2 use the danger color. The color is set in both branches because
                // holders are reused.
                if (item.QtyInventory > 0)
                {
                    itemHolder.ItemStock.SetTextColor(new Color(ContextCompat.GetColor(itemHolder.ItemStock.Context, Resource.Color.mainTextColor)));
                }
                else
                {
                    itemHolder.ItemStock.SetTextColor(new Color(ContextCompat.GetColor(itemHolder.ItemStock.Context, Resource.Color.colorDanger)));
                }

                // The first store with a matching id is used. With no match, the title and
                // subtitle are not set and keep any earlier text.
                var store = stores.FirstOrDefault(x => x.Id == item.StoreId);
                if (store != null)
                {
                    itemHolder.ItemTitle.Text = store.Description;
                    // Joins the address parts with commas; for example, "Main St 1", "101" and
                    // "Town" give "Main St 1, 101, Town".
                    itemHolder.ItemSubtitle.Text = store.Address.Address1 + ", " + store.Address.PostCode + ", " + store.Address.City;
                }
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View view = ViewUtils.Inflate(LayoutInflater.From(parent.Context), Resource.Layout.listitem_retailitem_stock, parent, true);
            return new RetailItemStockViewHolder(view);
        }

        /// <summary>
        /// A null list gives no rows.
        /// </summary>
        public override int ItemCount => items == null ? 0 : items.Count;
    }

    /// <summary>
    /// Holds a stock row's title, address subtitle and quantity text views.
    /// </summary>
    public class RetailItemStockViewHolder : RecyclerView.ViewHolder
    {
        public TextView ItemTitle { get; private set; }
        public TextView ItemSubtitle { get; private set; }
        public TextView ItemStock { get; private set; }
        public RetailItemStockViewHolder(View itemView) : base(itemView)
        {
            ItemTitle = itemView.FindViewById<TextView>(Resource.Id.retailItemStockListItem_title);
            ItemSubtitle = itemView.FindViewById<TextView>(Resource.Id.retailItemStockListItem_subTitle);
            ItemStock = itemView.FindViewById<TextView>(Resource.Id.retailItemStockListItem_stockTxt);
        }
    }
}
