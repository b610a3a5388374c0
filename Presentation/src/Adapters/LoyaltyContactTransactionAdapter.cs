/*
 * Lists a loyalty contact's sales entries newest first, with the store name as the title and the
 * registration time as the subtitle. SetItems sorts a copy of the given list and redraws. Each row
 * tap goes through the view holder's adapter position back to the sorted list, so the callback
 * gets the entry the user saw.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using MelriVik.Omni.Domain.DataModel.Loyalty.Members;
using Presentation.Utils;
using Presentation.Utils.Utils;
using Android.Widget;
using MelriVik.Omni.Domain.DataModel.Base.SalesEntries;
using System.Linq;
using Java.Lang;
using MelriVik.Omni.Domain.DataModel.Pos.TenderTypes;
using MelriVik.Omni.Domain.DataModel.Pos.LabelPrint;
using MelriVik.Omni.Domain.DataModel.Pos.POSMenus;
using Presentation.Models;
using MelriVik.Omni.Domain.DataModel.Pos.Items;
using MelriVik.Omni.Domain.DataModel.Base.Retail;
using AndroidX.Core.Content;
using Android.Content.Res;
using Android.Graphics;

namespace Presentation.Adapters
{
    public class LoyaltyContactTransactionAdapter : RecyclerView.Adapter
    {
        private Action<SalesEntry> itemClickedListener;

        /// <summary>
        /// Sorted copy made by SetItems, newest DocumentRegTime first; it stays null until the
        /// first non-null SetItems.
        /// </summary>
        private List<SalesEntry> items;
        public LoyaltyContactTransactionAdapter(Action<SalesEntry> itemClickedListener)
        {
            this.itemClickedListener = itemClickedListener;
        }

        public void SetItems(List<SalesEntry> items)
        {
            // A null list is ignored, so the rows already shown stay in place.
            if (items == null)
                return;
            // ToList builds a new list, so later changes to the caller's list don't reach the
            // adapter. Entries with equal times keep their input order; for example, times 09:00,
            // 12:00 and 10:00 show as 12:00, 10:00, 09:00.
            this.items = items.OrderByDescending(x => x.DocumentRegTime).ToList();
            NotifyDataSetChanged();
        }

        public override int ItemCount => items == null ? 0 : items.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            SalesEntry item = items[position];
            LoyaltyContactTransactionViewHolder transactionHolder = holder as LoyaltyContactTransactionViewHolder;
            if (item != null && transactionHolder != null)
            {
                transactionHolder.ItemTitle.Text = item.StoreName;
                // "f" uses the current culture's full date with short time pattern.
                transactionHolder.ItemSubtitle.Text = item.DocumentRegTime.ToString("f");
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View view = ViewUtils.Inflate(LayoutInflater.From(parent.Context), Resource.Layout.listitem_loyalty_transaction, parent, true);
            return new LoyaltyContactTransactionViewHolder(view, (int position) =>
            {
                // Indexes the sorted list, which matches the order the rows were bound in.
                itemClickedListener.Invoke(items[position]);
            });
        }

        public class LoyaltyContactTransactionViewHolder : RecyclerView.ViewHolder, View.IOnClickListener
        {
            private Action<int> itemClicked;

            public TextView ItemTitle { get; private set; }
            public TextView ItemSubtitle { get; private set; }
            public LoyaltyContactTransactionViewHolder(View itemView, Action<int> itemClicked) : base(itemView)
            {
                ItemTitle = itemView.FindViewById<TextView>(Resource.Id.loyaltyTransactionListItem_store);
                ItemSubtitle = itemView.FindViewById<TextView>(Resource.Id.loyaltyTransactionListItem_date);

                this.itemClicked = itemClicked;
                itemView.SetOnClickListener(this);
            }

            public void OnClick(View v)
            {
                // Taps on a holder with no adapter position are dropped.
                if (base.BindingAdapterPosition != RecyclerView.NoPosition)
                    itemClicked(base.BindingAdapterPosition);
            }
        }
    }
}
