/*
 * Lists the current sale's tender lines with the remaining balance and voids a tapped line after
 * confirmation. Card lines are first voided through CardPaymentFlow, which answers either from the
 * awaited call or later through OnActivityResult, so the line is kept in a field across that gap.
 * Each removal goes through RemoveLine, which recalculates the sale, broadcasts the change and
 * redraws.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using MelriVik.Omni.Domain.DataModel.Pos.Payments;
using MelriVik.Omni.Domain.DataModel.Pos.TenderTypes;
using MelriVik.Omni.GUIExtensions.Android.Dialog;
using PaymentService;
using Presentation.Activities.Base;
using Presentation.Adapters;
using Presentation.Utils;
using Presentation.Utils.Utils;

namespace Presentation.Activities.TenderLine
{
    /// <summary>
    /// Lists the tender lines of the current sale. A tapped line is voided, after confirmation: a
    /// card payment is voided at the terminal first, and the line leaves the sale.
    /// </summary>
    [Activity(Label = "@string/ViewTenderLines")]
    public class TenderLineActivity : PosActivity
    {
        private CardPaymentFlow cardPaymentFlow;
        private SimpleListAdapter<PaymentLine> adapter;
        /// <summary>
        /// The line whose card void is waiting on the payment app's answer; it is set just before
        /// the void starts.
        /// </summary>
        private PaymentLine voidingLine;
        private TextView balance;

        protected override void OnCreate(Bundle bundle)
        {
            HasConnectionBanner = true;
            base.OnCreate(bundle);
            cardPaymentFlow = new CardPaymentFlow(this);

            View content = LayoutInflater.Inflate(Resource.Layout.content_tender_lines, null);
            FindViewById<FrameLayout>(ContentId).AddView(content);
            balance = content.FindViewById<TextView>(Resource.Id.tenderLinesBalance);
            // Title is the tender type name, or empty when the payment has no tender type;
            // subtitle is the amount rounded for display.
            adapter = new SimpleListAdapter<PaymentLine>(line => line.Payment.TenderType?.Name ?? "",
                line => line.Payment.Amount.RoundForDisplay(true, DecimalUtils.GetDecimalFormat(this)), VoidTenderLine);
            var list = content.FindViewById<RecyclerView>(Resource.Id.tenderLinesList);
            list.SetLayoutManager(new LinearLayoutManager(this));
            list.SetAdapter(adapter);
        }

        protected override void OnResume()
        {
            base.OnResume();
            Refresh();
        }

        protected override async void OnActivityResult(int requestCode, Result resultCode, Android.Content.Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // True only for this flow's request code with an approved answer; the line saved in
            // voidingLine is then removed.
            if (await cardPaymentFlow.OnActivityResult(requestCode, resultCode, data))
            {
                RemoveLine(voidingLine);
            }
        }

        private void Refresh()
        {
            // With no open sale the adapter gets null and shows no rows, and the balance is blank.
            adapter.SetItems(AppData.Transaction?.TenderLines);
            balance.Text = AppData.Transaction == null ? "" : string.Format(GetString(Resource.String.pos_balance), AppData.Transaction.BalanceAmount.RoundForDisplay(true, DecimalUtils.GetDecimalFormat(this)));
        }

        private async void VoidTenderLine(PaymentLine line)
        {
            var dialog = new AsyncDialog(this);
            dialog.SetMessage(Resource.String.tender_void_confirmation);
            dialog.SetPositiveButton(Resource.String.void_transaction_continue);
            dialog.SetNegativeButton(Resource.String.void_transaction_cancel);
            if (await dialog.Show() != AsyncDialog.PosDialogResult.Ok)
            {
                return;
            }

            // A payment with no tender type also counts as non-card here, since the
            // null-conditional yields null.
            if (line.Payment.TenderType?.Function != TenderTypeFunction.EftPayment)
            {
                RemoveLine(line);
                return;
            }
            voidingLine = line;
            // True only when a terminal plugin approved the void directly; for an app plugin this
            // returns false at once and the removal happens in OnActivityResult.
            if (await cardPaymentFlow.Void(line.Payment.EFTTransactionId, line.Payment.Amount))
            {
                RemoveLine(line);
            }
        }

        /// <summary>
        /// The sale's totals are worked out again without the line.
        /// </summary>
        private void RemoveLine(PaymentLine line)
        {
            AppData.Transaction.TenderLines.Remove(line);
            AppData.Transaction.Calculate(false);
            BroadcastUtils.SendBroadcast(this, Consts.TRANSACTION_UPDATED);
            Refresh();
        }
    }
}
