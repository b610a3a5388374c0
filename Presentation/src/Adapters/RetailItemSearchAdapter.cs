/*
 * Shows retail item search results, each row with the description, the item id and a round image
 * loaded in the background. SetItems replaces the list and redraws. Binding sets the texts at once
 * and starts LoadImageAsync, which fetches a 100 by 100 image through RetailItemModel and draws it
 * only if the row still shows the same item. RetailItemViewHolder turns a tap into its adapter
 * position, and the adapter maps that position back to the current list.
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

namespace Presentation.Adapters
{
    public class RetailItemSearchAdapter : RecyclerView.Adapter
    {
        private Action<RetailItem> itemClickedListener;

        private List<RetailItem> items;

        /// <summary>
        /// Fetches item images; it is created from the context given at construction.
        /// </summary>
        private RetailItemModel itemModel;

        public RetailItemSearchAdapter(
            Context context,
            Action<RetailItem> itemClickedListener)
        {
            this.itemClickedListener = itemClickedListener;
            this.itemModel = new RetailItemModel(context);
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
            if (item != null && itemHolder != null)
            {
                itemHolder.ItemName.Text = item.Description;
                itemHolder.ItemNumber.Text = item.Id;

                // The same value is used for the requested image width and height.
                var imageSize = 100;
                LoadImageAsync(itemHolder, imageSize, imageSize, item);
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View view = ViewUtils.Inflate(LayoutInflater.From(parent.Context), Resource.Layout.listitem_retailitem, parent, true);
            return new RetailItemViewHolder(view, (int position) =>
            {
                itemClickedListener.Invoke(items[position]);
            });
        }

        public override int ItemCount => items == null ? 0 : items.Count;

        /// <summary>
        /// The image view's Tag holds the id of the item whose image is awaited. Clearing the view
        /// and setting the tag before the await marks which item the holder now wants, and after
        /// the await the image is drawn only if the tag still matches. For example, a holder bound
        /// to item A and rebound to B while A's image loads has tag B, so A's late image is
        /// dropped.
        /// </summary>
        private async void LoadImageAsync(RetailItemViewHolder retailItemViewHolder, int width, int height, RetailItem item)
        {
            retailItemViewHolder.Image.Tag = string.Empty;
            ImageUtils.ClearImageView(retailItemViewHolder.Image);
            retailItemViewHolder.Image.Tag = item.Id;
            // Passes the selected variant's id, or null when no variant is selected.
            var imageView = await itemModel.ImageGetByRetailItemId(item.Id, item.SelectedVariant?.Id, new ImageSize(width, height));

            // When no image is returned, the cleared view stays empty, and the tag is reset only
            // if no newer bind has taken the holder.
            if (imageView == null)
            {
                if (retailItemViewHolder?.Image != null && retailItemViewHolder.Image.Tag.ToString() == item.Id)
                {
                    retailItemViewHolder.Image.Tag = string.Empty;
                }
            }
            else
            {
                if (retailItemViewHolder?.Image != null && retailItemViewHolder.Image.Tag.ToString() == item.Id)
                {
                    retailItemViewHolder.Image.Tag = string.Empty;
                    // Decodes the returned image data and wraps it in a CircleDrawable so that it
                    // is drawn round.
                    retailItemViewHolder.Image.SetImageDrawable(new Presentation.Utils.Utils.ImageUtils.CircleDrawable(ImageUtils.DecodeImage(imageView.Image, true)));
                }
            }
        }
    }

    /// <summary>
    /// Used by both the search and cross sell adapters; holds the name, number and image views and
    /// reports taps as adapter positions.
    /// </summary>
    public class RetailItemViewHolder : RecyclerView.ViewHolder, View.IOnClickListener
    {
        private Action<int> itemClicked;

        public TextView ItemName { get; private set; }
        public TextView ItemNumber { get; private set; }
        public Android.Widget.ImageView Image { get; private set; }
        public RetailItemViewHolder(View itemView, Action<int> itemClicked) : base(itemView)
        {
            ItemName = itemView.FindViewById<TextView>(Resource.Id.retailItemListItem_name);
            ItemNumber = itemView.FindViewById<TextView>(Resource.Id.retailItemListItem_number);
            Image = itemView.FindViewById<Android.Widget.ImageView>(Resource.Id.retailItemListItem_image);

            this.itemClicked = itemClicked;
            itemView.SetOnClickListener(this);
        }

        public void OnClick(View v)
        {
            // Taps without a current adapter position are ignored.
            if (base.BindingAdapterPosition != RecyclerView.NoPosition)
                itemClicked(base.BindingAdapterPosition);
        }
    }
}
