/*
 * Binds each sale line of a transaction to a row that shows how much of it is being returned. For
 * each row it looks up, in the current AppData.Transaction, the return line that points back to
 * this line. When that return line has a positive quantity, the row shows its quantity, amount and
 * discount; otherwise it shows zero and a per-unit share of the sale line's discount. Taps on the
 * row and on its increase and decrease buttons reach the view holder, which reports a position.
 * The adapter turns that position into the sale line and forwards it, with the click type, to the
 * listener given at construction.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;
using MelriVik.Omni.Domain.DataModel.Base.Retail;
using MelriVik.Omni.Domain.DataModel.Pos.Items;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions.Discounts;
using Presentation.Interfaces;
using Presentation.Models;
using Presentation.Utils;
using Presentation.Utils.Utils;
using Presentation.Views;
using System.Linq;
using Message = MelriVik.Omni.Domain.DataModel.Loyalty.ViewModels.Message;
using ImageView = Android.Widget.ImageView;

namespace Presentation.Activities.RetailPosReturn
{
    public class RetailPosReturnAdapter : RecyclerView.Adapter
    {
        private readonly Action<SaleLine, ItemClickType> itemClickedListener;

        RetailItemModel itemModel;
        /// <summary>
        /// Source of the rows; until SetTransaction is called it stays null and the list reports
        /// zero items.
        /// </summary>
        RetailTransaction transaction;

        public RetailPosReturnAdapter(Context context, Action<SaleLine, ItemClickType> itemClickedListener)
        {
            this.itemClickedListener = itemClickedListener;
            itemModel = new RetailItemModel(context);
        }

        /// <summary>
        /// Rows read AppData.Transaction only while binding, so after return quantities change, a
        /// call here (or another notify) is needed before the rows show them.
        /// </summary>
        public void SetTransaction(RetailTransaction transaction)
        {
            this.transaction = transaction;
            NotifyDataSetChanged();
        }

        public override int ItemCount => transaction?.SaleLines != null ? transaction.SaleLines.Count : 0;

        /// <summary>
        /// Because this is async void, everything up to the image fetch runs synchronously during
        /// binding. The await lets the holder be recycled for another line before the image
        /// arrives, and the Tag checks below guard against that.
        /// </summary>
        public override async void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var saleLine = transaction.SaleLines[position];
            if (saleLine == null || !(holder is RetailPosReturnViewHolder saleLineViewHolder)) return;

            decimal returnQty = 0;
            Money amount;
            Money discount;
            Money itemPrice;

            // Matches on item id, selected variant id, unit of measure id and
            // OriginalTransactionLineNo equal to this line's LineNumber, so two receipt lines of
            // the same item stay apart; only the first match is used.
            var returnLine = AppData.Transaction.SaleLines.FirstOrDefault(x => x.Item?.Id == saleLine.Item?.Id &&
                                                                                     (x.Item as RetailItem)?.SelectedVariant?.Id == (saleLine?.Item as RetailItem)?.SelectedVariant?.Id &&
                                                                                     x.Item?.UnitOfMeasure?.Id == (saleLine?.Item as RetailItem)?.UnitOfMeasure?.Id &&
                                                                                     x.OriginalTransactionLineNo == saleLine.LineNumber);
            // A return line with positive quantity drives the row: its gross amount is shown, and
            // its discount is the manual discount when it has no discount entries, otherwise the
            // first entry's amount only.
            if (returnLine != null && returnLine.Quantity > 0)
            {
                returnQty = returnLine.Quantity;
                amount = returnLine.GrossAmount;

                if (returnLine.Discounts.Count == 0)
                {
                    discount = returnLine.ManualDiscount.Amount;
                }
                else
                {
                    discount = returnLine.Discounts[0].Amount;
                }
            }
            else
            {
                // Nothing is being returned for this line (no match, or a match with zero or
                // negative quantity), so the amount is zero in the store currency and returnQty
                // stays 0.
                amount = new Money(0, AppData.TerminalGetCurrent(saleLineViewHolder.ItemPrice.Context).Store.Currency);

                // The discount here is per unit: the sale line's first discount divided by its
                // quantity, e.g. 6.00 over a quantity of 3 shows 2.00.
                if (saleLine.Discounts.Count > 0)
                {
                    discount = new Money(saleLine.Discounts[0].Amount.Value, AppData.TerminalGetCurrent(saleLineViewHolder.ItemDiscount.Context).Store.Currency);
                    discount.Value = discount.Value / saleLine.Quantity;
                }
                else if (returnLine != null && returnLine.ManualDiscount.Amount.Value != 0)
                {
                    discount = new Money(returnLine.ManualDiscount.Amount.Value, AppData.TerminalGetCurrent(saleLineViewHolder.ItemDiscount.Context).Store.Currency);
                    discount.Value = discount.Value / saleLine.Quantity;
                }
                else
                {
                    discount = new Money(0, AppData.TerminalGetCurrent(saleLineViewHolder.ItemDiscount.Context).Store.Currency);
                }
            }

            saleLineViewHolder.ItemView.SetBackgroundResource(Resource.Color.pos_saleline_background);
            saleLineViewHolder.ItemPrice.Text = amount.RoundForDisplay(true, DecimalUtils.GetDecimalFormat(saleLineViewHolder.ItemPrice.Context));
            // The unit price with tax is rebuilt in the store currency, so the original-price
            // label uses the terminal's currency rather than the one stored on the sale line.
            itemPrice = new Money(saleLine.UnitPriceWithTax.Value, AppData.TerminalGetCurrent(saleLineViewHolder.ItemDiscount.Context).Store.Currency); ;

            saleLineViewHolder.ItemOriginalPrice.Text = string.Format(saleLineViewHolder.ItemOriginalPrice.Context.GetString(Resource.String.ItemPrice), itemPrice.RoundForDisplay(true, DecimalUtils.GetDecimalFormat(saleLineViewHolder.ItemDiscount.Context)));

            // A positive return quantity is shown negated, e.g. 2 becomes "-2", in the information
            // color; otherwise 0 appears in the default ink color.
            if (returnLine != null && returnLine.Quantity > 0)
            {
                saleLineViewHolder.ItemQty.Text = string.Format(saleLineViewHolder.ItemQty.Context.GetString(Resource.String.ItemQuantity), "-" + returnQty.ToString());
                saleLineViewHolder.ItemQty.SetTextColor(new Color(ContextCompat.GetColor(saleLineViewHolder.ItemQty.Context, Resource.Color.ntStatusInformation)));
            }
            else
            {
                saleLineViewHolder.ItemQty.Text = string.Format(saleLineViewHolder.ItemQty.Context.GetString(Resource.String.ItemQuantity), returnQty);
                saleLineViewHolder.ItemQty.SetTextColor(new Color(ContextCompat.GetColor(saleLineViewHolder.ItemQty.Context, Resource.Color.ntInktDk)));
            }


            // The price takes the information color only for a matched return line that is voided
            // or flagged as a return line and has a non-zero quantity.
            if (returnLine != null && (returnLine.Voided || returnLine.IsReturnLine) && returnLine.Quantity != 0)
            {
                saleLineViewHolder.ItemPrice.SetTextColor(new Color(ContextCompat.GetColor(saleLineViewHolder.ItemPrice.Context, Resource.Color.ntStatusInformation)));
            }
            else
            {
                saleLineViewHolder.ItemPrice.SetTextColor(new Color(ContextCompat.GetColor(saleLineViewHolder.ItemPrice.Context, Resource.Color.ntInktDk)));
            }

            if (discount.Value == 0)
            {
                saleLineViewHolder.ItemDiscount.Visibility = ViewStates.Gone;
            }
            else
            {
                // With nothing returned, the discount is the per-unit share and uses the
                // ReturnItemDiscount format in a muted color; once items are being returned, it is
                // the return line's discount in the ItemDiscount format in blue.
                if (returnQty == 0)
                {
                    saleLineViewHolder.ItemDiscount.Text = string.Format(saleLineViewHolder.ItemDiscount.Context.GetString(Resource.String.ReturnItemDiscount), discount.RoundForDisplay(true, Presentation.Utils.Utils.DecimalUtils.GetDecimalFormat(saleLineViewHolder.ItemDiscount.Context)));
                    saleLineViewHolder.ItemDiscount.SetTextColor(new Color(ContextCompat.GetColor(saleLineViewHolder.ItemPrice.Context, Resource.Color.ntInkMd)));
                }
                else
                {
                    saleLineViewHolder.ItemDiscount.Text = string.Format(saleLineViewHolder.ItemDiscount.Context.GetString(Resource.String.ItemDiscount), discount.RoundForDisplay(true, Presentation.Utils.Utils.DecimalUtils.GetDecimalFormat(saleLineViewHolder.ItemDiscount.Context)));
                    saleLineViewHolder.ItemDiscount.SetTextColor(new Color(ContextCompat.GetColor(saleLineViewHolder.ItemPrice.Context, Resource.Color.ntBlue)));
                }

                saleLineViewHolder.ItemDiscount.Visibility = ViewStates.Visible;
            }

            // Shows the sale line's full quantity, regardless of how much is already on the return
            // line.
            saleLineViewHolder.ItemReturn.Text = "Can Return: " + saleLine.Quantity.ToString();

            if (saleLine.Item != null)
            {
                saleLineViewHolder.ItemName.Text = saleLine.Item.Description;

                if ((saleLine.Item as RetailItem).SelectedVariant != null)
                {
                    saleLineViewHolder.ItemVariant.Visibility = ViewStates.Visible;
                    saleLineViewHolder.ItemVariant.Text = (saleLine.Item as RetailItem).SelectedVariant.ToString();
                }
                else
                {
                    saleLineViewHolder.ItemVariant.Visibility = ViewStates.Gone;
                }

                // Clearing the tag and the image first keeps a recycled holder from showing the
                // previous line's picture while this one loads.
                saleLineViewHolder.Image.Tag = string.Empty;
                ImageUtils.ClearImageView(saleLineViewHolder.Image);

                // The item id in Tag marks which line this holder expects an image for. It is
                // compared again after the await, since by then the holder may be bound to a
                // different line.
                saleLineViewHolder.Image.Tag = saleLine.Item.Id;
                int size = 100;
                var image = await itemModel.ImageGetByRetailItemId(saleLine.Item.Id, (saleLine.Item as RetailItem)?.SelectedVariant?.Id, new ImageSize(size, size));

                // When there is no image, the tag is released only if the holder still belongs to
                // this item, and the cleared view stays blank.
                if (image == null)
                {
                    if (saleLineViewHolder?.Image != null && saleLineViewHolder.Image.Tag?.ToString() == saleLine.Item.Id)
                        saleLineViewHolder.Image.Tag = null;
                    return;
                }

                // The picture is set only when the holder still shows this item; otherwise the
                // result is dropped so it cannot land on another line's row.
                if (saleLineViewHolder?.Image != null && saleLineViewHolder.Image.Tag?.ToString() == saleLine.Item.Id)
                {
                    saleLineViewHolder.Image.Tag = null;
                    saleLineViewHolder.Image.SetImageDrawable(new ImageUtils.CircleDrawable(ImageUtils.DecodeImage(image.Image, true)));
                }
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // The click callback resolves the position against transaction at click time, so it
            // follows whichever transaction was set last.
            return new RetailPosReturnViewHolder(ViewUtils.Inflate(LayoutInflater.From(parent.Context), Resource.Layout.ReturnByReceiptRow, parent, true),
                (position, clickType) =>
                {
                    // Clicks that arrive without a valid adapter position are dropped before
                    // indexing into SaleLines.
                    if (position == RecyclerView.NoPosition) return;
                    itemClickedListener(transaction.SaleLines[position], clickType);
                });
        }

        private class RetailPosReturnViewHolder : RecyclerView.ViewHolder, View.IOnClickListener
        {
            public TextView ItemName { get; private set; }
            public TextView ItemQty { get; private set; }
            public TextView ItemPrice { get; private set; }
            public TextView ItemVariant { get; private set; }
            public TextView ItemDiscount { get; private set; }
            public TextView ItemReturn { get; private set; }
            public TextView ItemOriginalPrice { get; private set; }
            public ColoredButton DecreaseQty { get; private set; }
            public ColoredButton IncreaseQty { get; private set; }
            public ImageView Image { get; private set; }

            private Action<int, ItemClickType> itemClicked;
            public RetailPosReturnViewHolder(View itemView, Action<int, ItemClickType> itemClicked) : base(itemView)
            {
                ItemName = itemView.FindViewById<TextView>(Resource.Id.itemName);
                ItemQty = itemView.FindViewById<TextView>(Resource.Id.itemQuantity);
                ItemOriginalPrice = itemView.FindViewById<TextView>(Resource.Id.itemOriginalPrice);
                ItemPrice = itemView.FindViewById<TextView>(Resource.Id.itemPrice);
                ItemVariant = itemView.FindViewById<TextView>(Resource.Id.itemVariant);
                ItemDiscount = itemView.FindViewById<TextView>(Resource.Id.itemDiscount);
                ItemReturn = itemView.FindViewById<TextView>(Resource.Id.itemReturn);
                DecreaseQty = itemView.FindViewById<ColoredButton>(Resource.Id.decreaseQty);
                IncreaseQty = itemView.FindViewById<ColoredButton>(Resource.Id.increaseQty);
                Image = itemView.FindViewById<ImageView>(Resource.Id.itemImage);
                this.itemClicked = itemClicked;
                // The holder itself handles clicks for both buttons and for the whole row, and
                // OnClick tells them apart by view id.
                DecreaseQty.SetOnClickListener(this);
                IncreaseQty.SetOnClickListener(this);
                itemView.SetOnClickListener(this);
            }

            public void OnClick(View v)
            {
                switch (v.Id)
                {
                    case Resource.Id.decreaseQty:
                        // BindingAdapterPosition can be NO_POSITION while the row is being removed
                        // or rebound; the adapter ignores such clicks.
                        itemClicked(BindingAdapterPosition, ItemClickType.DecreaseQuantity);
                        break;
                    case Resource.Id.increaseQty:
                        itemClicked(BindingAdapterPosition, ItemClickType.IncreaseQuantity);
                        break;
                    // Any view other than the two buttons, which here can only be the row itself,
                    // counts as a normal tap.
                    default:
                        itemClicked(BindingAdapterPosition, ItemClickType.Normal);
                        break;
                }
            }
        }
    }
}
