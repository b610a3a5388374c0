/*
 * Shows related retail items as a plain list with only the item description in each row. It reuses
 * RetailItemViewHolder and binds only its name view, so the number and image views keep whatever
 * the layout gives them. The owner supplies a click callback, and the list comes through SetItems.
 * A tap maps the holder's adapter position back to the current list to pick the item.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Views;
using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;
using MelriVik.Omni.Domain.DataModel.Base.Retail;
using Presentation.Utils.Utils;
using MelriVik.Omni.Domain.DataModel.Base.Base;
using Android.Widget;
using Presentation.Models;
using MelriVik.Omni.Domain.DataModel.Pos.Items;
using MelriVik.Omni.Domain.DataModel.Base.Requests;
using MelriVik.Omni.Domain.DataModel.Base.Setup;
using Presentation.Utils;

namespace Presentation.Adapters
{
    public class RetailItemCrossSellAdapter : RecyclerView.Adapter
    {
        private Action<RetailItem> itemClickedListener;

        /// <summary>
        /// The caller's list itself, not a copy; null means the list shows no rows.
        /// </summary>
        private List<RetailItem> items;

        public RetailItemCrossSellAdapter(Action<RetailItem> itemClickedListener)
        {
            this.itemClickedListener = itemClickedListener;
        }

        public void SetItems(List<RetailItem> items)
        {
            this.items = items;
            NotifyDataSetChanged();
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            RetailItem item = items[position];
            RetailItemViewHolder itemHolder = holder as RetailItemViewHolder;
            // Binds only when the item is non-null and the holder is a RetailItemViewHolder.
            if (item != null && itemHolder != null)
            {
                itemHolder.ItemName.Text = item.Description;
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View view = ViewUtils.Inflate(LayoutInflater.From(parent.Context), Resource.Layout.listitem_retailitem, parent, true);
            return new RetailItemViewHolder(view, (int position) =>
            {
                // Resolves the position against the list as it is at tap time.
                itemClickedListener.Invoke(items[position]);
            });
        }

        public override int ItemCount => items == null ? 0 : items.Count;
    }
}
