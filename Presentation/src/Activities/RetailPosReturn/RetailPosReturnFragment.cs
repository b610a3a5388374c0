/*
 * Runs a return against an earlier receipt. Find fetches the receipt, makes a new current sale
 * from it in AppData.Transaction, and hands the receipt's lines to the adapter. Row clicks add,
 * grow or shrink return lines on that shared transaction, and the lines and total are redrawn when
 * a transaction-updated or item-added broadcast arrives. A refund needs return lines and a
 * successful refund calculation. Cash is tendered at once, while a card refund goes through
 * CardPaymentFlow and comes back through OnActivityResult and the IRefundController methods;
 * PostRefund ends both paths.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using MelriVik.Omni.Domain.DataModel.Pos.Items;
using MelriVik.Omni.Domain.DataModel.Pos.Payments;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions;
using PaymentService;
using Presentation.Activities.Base;
using Presentation.Activities.RetailHome;
using Presentation.Models;
using Presentation.Utils;
using Presentation.Utils.Utils;

namespace Presentation.Activities.RetailPosReturn
{
    /// <summary>
    /// Looks up a receipt (typed, or the "ReceiptNumber" argument), lets the clerk pick the lines
    /// and quantities to return with the row buttons, and refunds them in cash or to the card.
    /// The refund is posted and printed, and the screen goes back home.
    /// </summary>
    public class RetailPosReturnFragment : PosFragment, IRefundController
    {
        private TransactionModel transactionModel;
        private PrintModel printModel;
        private CardPaymentFlow cardPaymentFlow;
        private RetailPosReturnAdapter adapter;
        /// <summary>
        /// The looked-up receipt stays null until Find succeeds, and HasReturnLines checks it, so
        /// no refund can start before a lookup.
        /// </summary>
        private RetailTransaction receipt;
        private EditText receiptNumber;
        private TextView total;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            transactionModel = new TransactionModel(Activity);
            printModel = new PrintModel(Activity);
            // The flow gets this fragment's StartActivityForResult, so the payment app's result
            // comes back to OnActivityResult below.
            cardPaymentFlow = new CardPaymentFlow(Activity, StartActivityForResult);

            View view = ViewUtils.Inflate(inflater, Resource.Layout.fragment_retail_pos_return, null);
            receiptNumber = view.FindViewById<EditText>(Resource.Id.returnReceiptNumber);
            total = view.FindViewById<TextView>(Resource.Id.returnTotal);

            adapter = new RetailPosReturnAdapter(Activity, ItemClicked);
            var lines = view.FindViewById<RecyclerView>(Resource.Id.returnLines);
            lines.SetLayoutManager(new LinearLayoutManager(Activity));
            lines.SetAdapter(adapter);

            view.FindViewById<Button>(Resource.Id.returnFind).Click += (sender, args) => Find(receiptNumber.Text);
            view.FindViewById<Button>(Resource.Id.returnRefund).Click += (sender, args) => RefundCash();
            view.FindViewById<Button>(Resource.Id.returnRefundCard).Click += (sender, args) => RefundCard();

            // Opened with a receipt number, the lookup starts at once, by the same path as the
            // Find button.
            if (Arguments != null && Arguments.ContainsKey("ReceiptNumber"))
            {
                Find(Arguments.GetString("ReceiptNumber"));
            }
            return view;
        }

        public override void BroadcastReceived(Intent intent)
        {
            base.BroadcastReceived(intent);
            // ItemClicked does not call Refresh itself, so redrawing after a plus or minus rests
            // on these two broadcasts.
            if (intent.Action == Consts.TRANSACTION_UPDATED || intent.Action == "Com.Melrivik.Omni.Pos.RetailItemAddedToTransaction")
            {
                Refresh();
            }
        }

        public override async void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Every result, whatever its request code, is passed to the card flow, with the code
            // cast to Result.
            await cardPaymentFlow.OnActivityResult(requestCode, (Result)resultCode, data);
        }

        /// <summary>
        /// The return becomes the current sale, with the receipt as where the refund comes from.
        /// </summary>
        private async void Find(string number)
        {
            // Blank input does nothing, and neither does an unknown receipt, so the screen keeps
            // what it showed before.
            if (string.IsNullOrWhiteSpace(number))
            {
                return;
            }
            var found = await transactionModel.GetTransactionByReceiptNumber(number.Trim());
            if (found == null)
            {
                return;
            }
            // The receipt is kept and bound only after the new transaction exists, so
            // HasReturnLines cannot pass with a receipt but no return sale.
            await transactionModel.CreateRetailTransaction(found);
            receipt = found;
            adapter.SetTransaction(receipt);
            Refresh();
        }

        private void Refresh()
        {
            adapter.NotifyDataSetChanged();
            // The total is the gross of the return transaction, not of the receipt, and it is
            // empty when there is no current transaction.
            total.Text = AppData.Transaction == null ? "" : string.Format(GetString(Resource.String.pos_total), AppData.Transaction.GrossAmount.RoundForDisplay(true, DecimalUtils.GetDecimalFormat(Activity)));
        }

        /// <summary>
        /// The return line of a receipt line is the one made from it; plus adds it or one more, up
        /// to the quantity bought, and minus takes one away.
        /// </summary>
        private void ItemClicked(SaleLine line, ItemClickType clickType)
        {
            var returnLine = AppData.Transaction.SaleLines.FirstOrDefault(x => x.OriginalTransactionLineNo == line.LineNumber && !x.Voided);
            if (clickType == ItemClickType.IncreaseQuantity)
            {
                if (returnLine == null)
                {
                    var item = line.Item as RetailItem;
                    // The receipt line's item is re-added with its chosen variant and quantity 1,
                    // with the receipt line number and line as its origin.
                    transactionModel.AddItemToRetailTransaction(item, item.SelectedVariant, 1, line.LineNumber, line);
                }
                else if (returnLine.Quantity < line.Quantity)
                {
                    transactionModel.IncreaseSaleLineQty(returnLine, line.Quantity);
                }
            }
            else if (clickType == ItemClickType.DecreaseQuantity && returnLine != null)
            {
                // Minus on a receipt line that has no return line does nothing.
                transactionModel.DecreaseSaleLineQty(returnLine);
            }
        }

        private bool HasReturnLines()
        {
            // At least one line that is not voided and has a positive quantity is required.
            return receipt != null && AppData.Transaction != null && AppData.Transaction.SaleLines.Any(x => !x.Voided && x.Quantity > 0);
        }

        private async void RefundCash()
        {
            // The checks short-circuit: the refund is calculated only when there are return lines,
            // and cash for the whole balance is tendered only if the calculation succeeded.
            if (HasReturnLines() && await transactionModel.CalculateRefundTransaction()
                && transactionModel.AddCashTender(AppData.Transaction, AppData.Transaction.BalanceAmount))
            {
                await PostRefund();
            }
        }

        private async void RefundCard()
        {
            if (HasReturnLines() && await transactionModel.CalculateRefundTransaction())
            {
                // Nothing is posted here. Posting waits for PrintReceipts, which runs once the
                // card flow reports an authorization status.
                await cardPaymentFlow.Refund(this, AppData.Transaction.BalanceAmount);
            }
        }

        private async Task PostRefund()
        {
            // Connectivity is read before the post, and its negation is passed to the receipt
            // printer.
            bool online = AppData.NetworkManagerGetCurrent(Activity).IsConnected;
            // If the post fails, the method stops: nothing is printed, the transaction is kept,
            // and the screen stays.
            if (!await transactionModel.PostRetailTransactionRemotelyAsync(true))
            {
                return;
            }
            await printModel.PrintTransactionReceipt(AppData.Transaction, !online);
            // The transaction is cleared only after printing, because the print call reads it.
            AppData.Transaction = null;

            Intent intent = new Intent();
            intent.SetClass(Activity, typeof(RetailHomeActivity));
            // ClearTop with SingleTop returns to an existing home activity and drops the screens
            // above it.
            intent.AddFlags(ActivityFlags.ClearTop);
            intent.AddFlags(ActivityFlags.SingleTop);
            StartActivity(intent);
        }

        #region IRefundController
        public async Task PrintReceipts(AuthorizationStatus authorizationStatus)
        {
            // Any status other than Authorized shows the failed-payment dialog and leaves the sale
            // unposted.
            if (authorizationStatus != AuthorizationStatus.Authorized)
            {
                await transactionModel.ShowDialogAsync(Resource.String.ErrorFailedPayment);
                return;
            }
            await PostRefund();
        }

        public async void Void(string eftTransactionId)
        {
            // Void and recovery both read the current balance, so AppData.Transaction must still
            // be set when the card flow calls them.
            await cardPaymentFlow.Void(eftTransactionId, AppData.Transaction.BalanceAmount);
        }

        public async Task HandleError(Exception exception)
        {
            await transactionModel.HandleUIExceptionAsync(exception);
        }

        public async void CheckTransactionStatus()
        {
            await cardPaymentFlow.RecoverLastTransaction(AppData.Transaction.BalanceAmount);
        }
        #endregion
    }
}
