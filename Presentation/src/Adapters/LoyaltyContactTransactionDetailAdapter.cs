/*
 * Shows one sales entry as a detail list: a row per sales line, followed by four total blocks
 * (subtotal and VAT, total, total discount, and one line per payment). SetItems flattens the entry
 * into one mixed list of sales lines and total-line lists. GetItemViewType picks view type 0 for a
 * sales line and 1 for a block, OnCreateViewHolder inflates the matching layout, and
 * OnBindViewHolder fills it. Amounts are formatted with the currency of the current terminal's
 * store, which is read through AppData on every use. For an entry with 3 lines and 2 payments,
 * positions 0 to 2 are line rows and positions 3 to 6 are the four blocks, the last one holding
 * two payment lines.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Presentation.Utils;
using Presentation.Utils.Utils;
using Android.Widget;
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
using MelriVik.Omni.Domain.DataModel.Base.SalesEntries;
using Object = Java.Lang.Object;

namespace Presentation.Adapters
{
    public class LoyaltyContactTransactionDetailAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Looks up tender types by id so that payments can be named.
        /// </summary>
        TransactionModel transactionModel;
        private Context context;

        /// <summary>
        /// A mixed list: SalesEntryLine objects first, then four
        /// List&lt;LoyaltyContactTransactionDetailTotalLine&gt; blocks. The element type decides
        /// the view type.
        /// </summary>
        private List<object> items = new List<object>();

        public LoyaltyContactTransactionDetailAdapter(Context context)
        {
            this.context = context;
            transactionModel = new TransactionModel(context, null);
        }

        /// <summary>
        /// Used by the Android runtime to wrap an existing Java peer; it sets neither context nor
        /// transactionModel.
        /// </summary>
        public LoyaltyContactTransactionDetailAdapter(nint javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public void SetItems(SalesEntry transaction)
        {
            // Clearing first lets SetItems be called again for another entry without keeping the
            // old rows.
            items.Clear();
            foreach (SalesEntryLine line in transaction.Lines)
            {
                items.Add(line);
            }

            // Each of these lists becomes one row, and its lines are stacked in that row's two
            // text views.
            List<LoyaltyContactTransactionDetailTotalLine> finalTotalTexts = new List<LoyaltyContactTransactionDetailTotalLine>();
            List<LoyaltyContactTransactionDetailTotalLine> finalTotalAmounts = new List<LoyaltyContactTransactionDetailTotalLine>();
            List<LoyaltyContactTransactionDetailTotalLine> discountTotal = new List<LoyaltyContactTransactionDetailTotalLine>();
            List<LoyaltyContactTransactionDetailTotalLine> totalPaymentTypes = new List<LoyaltyContactTransactionDetailTotalLine>();

            finalTotalTexts.Add(new LoyaltyContactTransactionDetailTotalLine
            {
                Description = context.GetString(Resource.String.transaction_detail_subtotal),
                Amount = AppData.TerminalGetCurrent(context).Store.Currency.FormatDecimal(transaction.TotalNetAmount)
            });
            finalTotalTexts.Add(new LoyaltyContactTransactionDetailTotalLine
            {
                Description = context.GetString(Resource.String.transaction_detail_Vat),
                Amount = AppData.TerminalGetCurrent(context).Store.Currency.FormatDecimal(transaction.VatAmount)
            });

            finalTotalAmounts.Add(new LoyaltyContactTransactionDetailTotalLine
            {
                Description = context.GetString(Resource.String.transaction_detail_total),
                Amount = AppData.TerminalGetCurrent(context).Store.Currency.FormatDecimal(transaction.TotalAmount)
            });
            discountTotal.Add(new LoyaltyContactTransactionDetailTotalLine
            {
                Description = context.GetString(Resource.String.transaction_detail_total_discount),
                Amount = AppData.TerminalGetCurrent(context).Store.Currency.FormatDecimal(transaction.TotalDiscount)
            });

            // Adds one total line per payment, in the entry's payment order. An empty Payments
            // list leaves this block with no lines, which binds as a row with empty texts.
            foreach (SalesEntryPayment payment in transaction.Payments)
            {
                var tender = transactionModel.GetTenderTypeById(payment.TenderType);
                totalPaymentTypes.Add(new LoyaltyContactTransactionDetailTotalLine
                {
                    Description = tender != null ? (tender.Name + ":") : context.GetString(Resource.String.tender_other),
                    Amount = AppData.TerminalGetCurrent(context).Store.Currency.FormatDecimal(payment.Amount)
                });
            }


            // The order of these four calls is the display order of the blocks below the sales
            // lines.
            items.Add(finalTotalTexts);
            items.Add(finalTotalAmounts);
            items.Add(discountTotal);
            items.Add(totalPaymentTypes);

            NotifyDataSetChanged();
        }

        public override int GetItemViewType(int position)
        {
            // Anything that is not a sales line is a total block, so only types 0 and 1 ever reach
            // OnCreateViewHolder.
            return (items[position] is SalesEntryLine) ? 0 : 1;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var store = AppData.TerminalGetCurrent(context).Store;
            var currency = store.Currency;
            object item = items[position];

            // Both the item and the holder type must match; otherwise the row is left as it is.
            if (item is SalesEntryLine && holder is LoyaltyContactTransactionDetailViewHolder)
            {
                var lineHolder = holder as LoyaltyContactTransactionDetailViewHolder;
                var transactionItem = item as SalesEntryLine;

                lineHolder.ItemTitle.Text = transactionItem.ItemDescription;
                // "G29" drops trailing zeros of the decimal, so 2.000 shows as "2" and 1.50 as
                // "1.5".
                lineHolder.ItemQty.Text = transactionItem.Quantity.ToString("G29");
                lineHolder.ItemTotal.Text = AppData.TerminalGetCurrent(context).Store.Currency.FormatDecimal(transactionItem.Amount);

                // Visibility is set in both branches because holders are reused; a row bound
                // earlier with a variant would otherwise keep showing it.
                if (!string.IsNullOrEmpty(transactionItem.VariantDescription))
                {
                    lineHolder.ItemVariant.Visibility = ViewStates.Visible;
                    lineHolder.ItemVariant.Text = transactionItem.VariantDescription;
                }
                else
                {
                    lineHolder.ItemVariant.Text = string.Empty;
                    lineHolder.ItemVariant.Visibility = ViewStates.Gone;
                }

                // The discount is shown only when it is positive; zero or a negative value hides
                // it. The resource string is a format whose placeholder is filled with
                // DiscountAmount, and the trim removes trailing carriage-return and newline
                // characters.
                if (transactionItem.DiscountAmount > 0)
                {
                    lineHolder.ItemDiscount.Visibility = ViewStates.Visible;
                    string discountText = string.Empty;
                    string itemText = lineHolder.ItemDiscount.Context.Resources.GetString(Resource.String.basket_item_discount);
                    discountText += string.Format(itemText, transactionItem.DiscountAmount);

                    lineHolder.ItemDiscount.Text = discountText.TrimEnd(Environment.NewLine.ToCharArray());
                }
                else
                {
                    lineHolder.ItemDiscount.Text = string.Empty;
                    lineHolder.ItemDiscount.Visibility = ViewStates.Gone;
                }
            }
            else if (item is List<LoyaltyContactTransactionDetailTotalLine> && holder is LoyaltyContactTransactionDetailTotalViewHolder)
            {
                var transactionDetailTotalViewHolder = holder as LoyaltyContactTransactionDetailTotalViewHolder;
                List<LoyaltyContactTransactionDetailTotalLine> totalLines = item as List<LoyaltyContactTransactionDetailTotalLine>;
                var descriptions = string.Empty;
                var amounts = string.Empty;

                // Descriptions and amounts go into two text views line by line, so line n of each
                // one matches. For example, two payments give "Cash:\nCard:" beside their two
                // formatted amounts. The final newline is trimmed off.
                foreach (var totalLine in totalLines)
                {
                    descriptions += totalLine.Description + Environment.NewLine;
                    amounts += totalLine.Amount + Environment.NewLine;
                }

                transactionDetailTotalViewHolder.ItemDescription.Text = descriptions.TrimEnd(Environment.NewLine.ToCharArray());
                transactionDetailTotalViewHolder.ItemAmount.Text = amounts.TrimEnd(Environment.NewLine.ToCharArray());
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            RecyclerView.ViewHolder viewHolder = null;
            // Type 0 inflates the sales line layout and type 1 the total block layout; any other
            // type returns null.
            if (viewType == 0)
            {
                View view = ViewUtils.Inflate(LayoutInflater.From(parent.Context), Resource.Layout.listitem_loyalty_transaction_detail, parent, true);
                viewHolder = new LoyaltyContactTransactionDetailViewHolder(view);
            }
            else if (viewType == 1)
            {
                View view = ViewUtils.Inflate(LayoutInflater.From(parent.Context), Resource.Layout.listitem_loyalty_transaction_detail_total, parent, true);
                viewHolder = new LoyaltyContactTransactionDetailTotalViewHolder(view);
            }

            return viewHolder;
        }

        public override int ItemCount => items == null ? 0 : items.Count;
    }

    /// <summary>
    /// Holds the text views of a sales line row; the variant and discount views are shown or hidden
    /// on each bind.
    /// </summary>
    public class LoyaltyContactTransactionDetailViewHolder : RecyclerView.ViewHolder
    {
        public TextView ItemTitle { get; private set; }
        public TextView ItemQty { get; private set; }
        public TextView ItemTotal { get; private set; }
        public TextView ItemVariant { get; private set; }
        public TextView ItemDiscount { get; private set; }

        public LoyaltyContactTransactionDetailViewHolder(View itemView) : base(itemView)
        {
            ItemTitle = itemView.FindViewById<TextView>(Resource.Id.loyaltyTransactionItem_title);
            ItemQty = itemView.FindViewById<TextView>(Resource.Id.loyaltyTransactionItem_qty);
            ItemTotal = itemView.FindViewById<TextView>(Resource.Id.loyaltyTransactionItem_total);
            ItemVariant = itemView.FindViewById<TextView>(Resource.Id.loyaltyTransactionItem_variantTxt);
            ItemDiscount = itemView.FindViewById<TextView>(Resource.Id.loyaltyTransactionItem_discountTxt);
        }
    }

    /// <summary>
    /// Holds a total block row's two text views, one for the stacked descriptions and one for the
    /// matching amounts.
    /// </summary>
    public class LoyaltyContactTransactionDetailTotalViewHolder : RecyclerView.ViewHolder
    {
        public TextView ItemDescription { get; private set; }
        public TextView ItemAmount { get; private set; }

        public LoyaltyContactTransactionDetailTotalViewHolder(View itemView) : base(itemView)
        {
            ItemDescription = itemView.FindViewById<TextView>(Resource.Id.loyaltyTransactionItemDescriptionTxt);
            ItemAmount = itemView.FindViewById<TextView>(Resource.Id.loyaltyTransactionItemAmountTxt);
        }
    }

    /// <summary>
    /// One description and its already formatted amount text inside a total block.
    /// </summary>
    public class LoyaltyContactTransactionDetailTotalLine
    {
        public string Description { get; set; }
        public string Amount { get; set; }
    }
}
