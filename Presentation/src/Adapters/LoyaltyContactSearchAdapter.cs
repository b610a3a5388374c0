/*
 * Shows loyalty member contacts in a RecyclerView list, one row per contact, with the name as the
 * title and the email as the subtitle. The owner passes a click callback at construction and
 * replaces the whole list through SetItems, which redraws every row. Each view holder turns a row
 * tap into its current adapter position. The adapter maps that position back to the contact in its
 * current list before calling the callback.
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
    public class LoyaltyContactSearchAdapter : RecyclerView.Adapter
    {
        private Action<MemberContact> itemClickedListener;

        /// <summary>
        /// Holds the caller's list itself, not a copy; null means the list shows no rows.
        /// </summary>
        private List<MemberContact> items;
        public LoyaltyContactSearchAdapter(Action<MemberContact> itemClickedListener)
        {
            this.itemClickedListener = itemClickedListener;
        }

        /// <summary>
        /// Replaces the list and asks for a full redraw; passing null empties the list shown.
        /// </summary>
        public void SetItems(List<MemberContact> items)
        {
            this.items = items;
            NotifyDataSetChanged();
        }

        public override int ItemCount => items == null ? 0 : items.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            MemberContact item = items[position];
            LoyaltyContactSearchViewHolder loyaltyContactSearchViewHolder = holder as LoyaltyContactSearchViewHolder;
            // Binds only when the contact is non-null and the holder is this adapter's own holder
            // type.
            if (item != null && loyaltyContactSearchViewHolder != null)
            {
                loyaltyContactSearchViewHolder.ItemTitle.Text = item.Name;
                loyaltyContactSearchViewHolder.ItemSubtitle.Text = item.Email;
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View view = ViewUtils.Inflate(LayoutInflater.From(parent.Context), Resource.Layout.listitem_loyalty_member_search, parent, true);
            // The lambda reads items at tap time, so a tap after a later SetItems is resolved
            // against the newest list.
            return new LoyaltyContactSearchViewHolder(view, (int position) =>
            {
                itemClickedListener.Invoke(items[position]);
            });
        }

        public class LoyaltyContactSearchViewHolder : RecyclerView.ViewHolder, View.IOnClickListener
        {
            private Action<int> itemClicked;

            public TextView ItemTitle { get; private set; }
            public TextView ItemSubtitle { get; private set; }
            public LoyaltyContactSearchViewHolder(View itemView, Action<int> itemClicked) : base(itemView)
            {
                ItemTitle = itemView.FindViewById<TextView>(Resource.Id.loyaltyContactSearchTitle);
                ItemSubtitle = itemView.FindViewById<TextView>(Resource.Id.loyaltyContactSearchSubtitle);

                this.itemClicked = itemClicked;
                itemView.SetOnClickListener(this);
            }

            public void OnClick(View v)
            {
                // NoPosition is reported while the holder is not tied to an adapter position, such
                // as after removal or while a data change awaits layout; such taps are ignored
                // rather than used to index the list.
                int position = base.BindingAdapterPosition;
                if (position != RecyclerView.NoPosition)
                {
                    itemClicked(position);
                }
            }
        }
    }
}
