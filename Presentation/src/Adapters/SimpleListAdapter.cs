/*
 * A generic list adapter that gets a row's title and subtitle from two delegates and reports the
 * tapped item through a third. The view holder lives in a non-generic static class so that one
 * holder type serves every item type. It only reports positions, and the generic adapter turns a
 * position into the item of its current list.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Presentation.Utils.Utils;

namespace Presentation.Adapters
{
    /// <summary>
    /// A list of rows with a title and a subtitle taken from each item; a tap reports the item.
    /// Used by the screens that only need to show and pick items.
    /// </summary>
    public class SimpleListAdapter<T> : RecyclerView.Adapter
    {
        private readonly Func<T, string> title;
        private readonly Func<T, string> subtitle;
        private readonly Action<T> itemClicked;
        private List<T> items;

        public SimpleListAdapter(Func<T, string> title, Func<T, string> subtitle, Action<T> itemClicked)
        {
            this.title = title;
            this.subtitle = subtitle;
            this.itemClicked = itemClicked;
        }

        public void SetItems(List<T> items)
        {
            this.items = items;
            NotifyDataSetChanged();
        }

        /// <summary>
        /// SetItems accepts null, which shows zero rows.
        /// </summary>
        public override int ItemCount => items == null ? 0 : items.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var simpleHolder = (SimpleListAdapter.SimpleViewHolder)holder;
            // Both delegates run on every bind, so they see the item's current values each time a
            // row comes on screen.
            simpleHolder.Title.Text = title(items[position]);
            simpleHolder.Subtitle.Text = subtitle(items[position]);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View view = ViewUtils.Inflate(LayoutInflater.From(parent.Context), Resource.Layout.listitem_simple, parent, true);
            // The item is read when the tap happens, so after SetItems the new list's item at that
            // position is reported.
            return new SimpleListAdapter.SimpleViewHolder(view, position => itemClicked(items[position]));
        }
    }

    public static class SimpleListAdapter
    {
        public class SimpleViewHolder : RecyclerView.ViewHolder, View.IOnClickListener
        {
            private readonly Action<int> itemClicked;

            public TextView Title { get; private set; }
            public TextView Subtitle { get; private set; }

            public SimpleViewHolder(View itemView, Action<int> itemClicked) : base(itemView)
            {
                Title = itemView.FindViewById<TextView>(Resource.Id.simpleItemTitle);
                Subtitle = itemView.FindViewById<TextView>(Resource.Id.simpleItemSubtitle);
                this.itemClicked = itemClicked;
                itemView.SetOnClickListener(this);
            }

            public void OnClick(View v)
            {
                // Skips taps on a row whose position is unknown after a data change, which would
                // otherwise index the list with -1.
                if (BindingAdapterPosition != RecyclerView.NoPosition)
                    itemClicked(BindingAdapterPosition);
            }
        }
    }
}
