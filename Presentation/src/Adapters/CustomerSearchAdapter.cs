/*
 * Shows customers in a RecyclerView, one row per customer, with the name as the title and a
 * one-line address as the subtitle. SetItems replaces the list and refreshes every row. Each row's
 * view holder reports a tap by its adapter position, and the adapter turns that position back into
 * the Customer it passes to the listener given at construction.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using MelriVik.Omni.Domain.DataModel.Base.Retail;
using Presentation.Utils;
using View = Android.Views.View;

namespace Presentation.Adapters
{
    public class CustomerSearchAdapter : RecyclerView.Adapter
    {
        private Action<Customer> itemClickedListener;
        private List<Customer> items;

        public CustomerSearchAdapter(Action<Customer> itemClickedListener)
        {
            this.itemClickedListener = itemClickedListener;
        }

        /// <summary>
        /// Keeps a reference to the caller's list, not a copy, so the rows reflect later changes to
        /// that list only after another notify. Passing null shows no rows, because ItemCount then
        /// returns 0.
        /// </summary>
        public void SetItems(List<Customer> items)
        {
            this.items = items;
            NotifyDataSetChanged();
        }

        public override int ItemCount => items == null ? 0 : items.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            Customer item = items[position];

            // A null entry leaves the recycled row showing whatever it last displayed.
            if (item != null && holder is CustomerSearchViewHolder customerHolder)
            {
                customerHolder.ItemTitle.Text = item.Name;
                // Joins three address fields with ", ", so an empty field still leaves its
                // separators.
                customerHolder.ItemSubtitle.Text = item.Address.Address1 + ", " + item.Address.PostCode + ", " + item.Address.City;
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            return new CustomerSearchViewHolder(Utils.Utils.ViewUtils.Inflate(LayoutInflater.From(parent.Context), Resource.Layout.ItemCustomerSearch, parent, true), delegate (int position)
            {
                // The delegate reads the items field at tap time, so it resolves the position
                // against the list most recently passed to SetItems.
                itemClickedListener(items[position]);
            });
        }


        public class CustomerSearchViewHolder : RecyclerView.ViewHolder, View.IOnClickListener
        {
            private Action<int> itemClicked;

            public TextView ItemTitle { get; private set; }
            public TextView ItemSubtitle { get; private set; }

            public CustomerSearchViewHolder(View itemView, Action<int> itemClicked) : base(itemView)
            {
                this.ItemTitle = itemView.FindViewById<TextView>(Resource.Id.itemTitle);
                this.ItemSubtitle = itemView.FindViewById<TextView>(Resource.Id.itemSubTitle);
                this.itemClicked = itemClicked;
                itemView.SetOnClickListener(this);
            }

            public void OnClick(View v)
            {
                // NoPosition means the holder is not bound to an adapter position, for example
                // during removal or a pending layout, so the tap is dropped instead of indexing
                // the list.
                if (this.BindingAdapterPosition != RecyclerView.NoPosition)
                    itemClicked.Invoke(this.BindingAdapterPosition);
            }
        }
    }
}
