/*
 * Binds side-menu entries to rows with a title and an optional icon, and turns a row tap into the
 * entry's action type. Headers and disabled entries are drawn but ignore taps, and headers always
 * draw their title as enabled. The list is swapped whole through SetItems, and each tap looks up
 * the entry in the current list by the row's adapter position.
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
    /// Rows of the side menu. A tap on an enabled item that is not a header reports the item's
    /// action type.
    /// </summary>
    public class RetailPosDrawerAdapter : RecyclerView.Adapter
    {
        public class DrawerMenuItem
        {
            public string Title { get; set; }
            public bool IsHeader { get; set; }
            /// <summary>
            /// Drawable resource id; 0 means the row shows no icon.
            /// </summary>
            public int Image { get; set; }
            public int ActionType { get; set; }
            public bool IsEnabled { get; set; }
        }

        private readonly Action<int> itemSelected;
        private List<DrawerMenuItem> items;

        public RetailPosDrawerAdapter(Action<int> itemSelected)
        {
            this.itemSelected = itemSelected;
        }

        public void SetItems(List<DrawerMenuItem> items)
        {
            this.items = items;
            NotifyDataSetChanged();
        }

        /// <summary>
        /// No list set yet gives zero rows.
        /// </summary>
        public override int ItemCount => items == null ? 0 : items.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var item = items[position];
            var drawerHolder = (DrawerViewHolder)holder;
            drawerHolder.Title.Text = item.Title;
            // Headers draw as enabled even though taps on them are ignored below.
            drawerHolder.Title.Enabled = item.IsHeader || item.IsEnabled;
            if (item.Image != 0)
            {
                drawerHolder.Image.SetImageResource(item.Image);
            }
            // Set on every bind because holders are reused: a row without an icon must hide one
            // left over from an earlier entry.
            drawerHolder.Image.Visibility = item.Image != 0 ? ViewStates.Visible : ViewStates.Gone;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View view = ViewUtils.Inflate(LayoutInflater.From(parent.Context), Resource.Layout.listitem_drawer, parent, true);
            // The entry is read at tap time, so it comes from the list set most recently.
            return new DrawerViewHolder(view, position =>
            {
                var item = items[position];
                if (!item.IsHeader && item.IsEnabled)
                {
                    itemSelected(item.ActionType);
                }
            });
        }

        private class DrawerViewHolder : RecyclerView.ViewHolder, View.IOnClickListener
        {
            private readonly Action<int> itemClicked;

            public TextView Title { get; private set; }
            public ImageView Image { get; private set; }

            public DrawerViewHolder(View itemView, Action<int> itemClicked) : base(itemView)
            {
                Title = itemView.FindViewById<TextView>(Resource.Id.drawerItemTitle);
                Image = itemView.FindViewById<ImageView>(Resource.Id.drawerItemImage);
                this.itemClicked = itemClicked;
                itemView.SetOnClickListener(this);
            }

            public void OnClick(View v)
            {
                // NoPosition comes back while the row is being removed or the data has just
                // changed and not yet been laid out; indexing with it would fail.
                if (BindingAdapterPosition != RecyclerView.NoPosition)
                    itemClicked(BindingAdapterPosition);
            }
        }
    }
}
