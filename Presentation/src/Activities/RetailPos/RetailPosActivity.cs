/*
 * Runs the sale screen around the shared AppData.Transaction. Each action goes through
 * TransactionModel or RetailItemModel, and Refresh then redraws from AppData; Refresh also runs on
 * resume and on the transaction-updated and item-added broadcasts. Each payment button first
 * checks that a non-empty sale exists, adds a tender and calls Tendered. Tendered gives change for
 * an overpayment and calls Post once the sale is concluded. Card payments go through
 * CardPaymentFlow, which reports back through the IPurchaseController methods. The side menu is
 * rebuilt from the current sale and enables an action only when its condition holds.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using MelveDex.Domain.ExternalAccessoryManagement;
using MelriVik.Omni.Domain.DataModel.Base.Retail;
using MelriVik.Omni.Domain.DataModel.Pos.Items.SpecialCase;
using MelriVik.Omni.Domain.DataModel.Pos.Payments;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions;
using MelriVik.Omni.GUIExtensions.Android.Dialog;
using PaymentService;
using Presentation.Activities.Base;
using Presentation.Activities.RetailHome;
using Presentation.Activities.RetailScanLookup;
using Presentation.Activities.TenderLine;
using Presentation.Adapters;
using Presentation.Dialogs;
using Presentation.Models;
using Presentation.Utils;
using Presentation.Utils.Utils;
using static Presentation.Adapters.RetailPosDrawerAdapter;

namespace Presentation.Activities.RetailPos
{
    /// <summary>
    /// The sale: items are added by id or barcode, a tapped line is the one the line actions of
    /// the side menu work on, and the sale is paid by cash, currency, points or card. Once paid in
    /// full it is posted (online or kept offline), printed, and e-mailed when the member or
    /// customer has an address.
    /// </summary>
    [Activity]
    public class RetailPosActivity : PosDrawerActivity, IPurchaseController
    {
        private TransactionModel transactionModel;
        private RetailItemModel itemModel;
        private CurrencyModel currencyModel;
        private PrintModel printModel;
        private HintModel hintModel;
        private CardPaymentFlow cardPaymentFlow;
        private SimpleListAdapter<SaleLine> adapter;
        /// <summary>
        /// Set by a tap on a row. It can still point to a line that is no longer in the sale, which
        /// ItemSelected checks before running any line action.
        /// </summary>
        private SaleLine selectedLine;
        /// <summary>
        /// The amount of the last card purchase started from this screen, used again by
        /// RecoverTransaction and Void.
        /// </summary>
        private Money cardAmount;
        private EditText itemInput;
        private EditText tenderAmount;
        private TextView contact;
        private TextView total;
        private TextView balance;

        protected override void OnCreate(Bundle bundle)
        {
            HasConnectionBanner = true;
            HasBarcodeScanner = true;
            HasPED = true;
            base.OnCreate(bundle);

            transactionModel = new TransactionModel(this);
            itemModel = new RetailItemModel(this);
            currencyModel = new CurrencyModel(this);
            printModel = new PrintModel(this);
            hintModel = new HintModel(this);
            cardPaymentFlow = new CardPaymentFlow(this);

            View content = LayoutInflater.Inflate(Resource.Layout.content_retail_pos, null);
            // The sale layout is added into the frame at ContentId that the drawer base provides,
            // rather than set as the whole content view.
            FindViewById<FrameLayout>(ContentId).AddView(content);
            itemInput = content.FindViewById<EditText>(Resource.Id.posItemInput);
            tenderAmount = content.FindViewById<EditText>(Resource.Id.posTenderAmount);
            contact = content.FindViewById<TextView>(Resource.Id.posContact);
            total = content.FindViewById<TextView>(Resource.Id.posTotal);
            balance = content.FindViewById<TextView>(Resource.Id.posBalance);

            // A tap only records selectedLine; the sale is unchanged until a line action is chosen
            // from the menu.
            adapter = new SimpleListAdapter<SaleLine>(LineTitle, LineSubtitle, line => selectedLine = line);
            var lines = content.FindViewById<RecyclerView>(Resource.Id.posSaleLines);
            lines.SetLayoutManager(new LinearLayoutManager(this));
            lines.SetAdapter(adapter);

            content.FindViewById<Button>(Resource.Id.posAddItem).Click += (sender, args) => AddItem(itemInput.Text);
            content.FindViewById<Button>(Resource.Id.posPayCash).Click += (sender, args) => PayCash();
            content.FindViewById<Button>(Resource.Id.posPayCard).Click += (sender, args) => PayCard();
            content.FindViewById<Button>(Resource.Id.posPayCurrency).Click += (sender, args) => PayCurrency();
            content.FindViewById<Button>(Resource.Id.posPayPoints).Click += (sender, args) => PayPoints();

            // A sale that was open at logoff is taken up again.
            if (AppData.Transaction == null)
            {
                AppData.Transaction = transactionModel.LoadUnconcludedTransaction();
            }
            hintModel.ShowHint(this, MelriVik.Omni.Domain.DataModel.Pos.Hints.Hint.HintTypes.RetailPos, itemInput, Resource.String.hint_pos_title, Resource.String.hint_pos_message);
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Scans are received only while the screen is in front: the handler is subscribed here
            // and unsubscribed in OnPause.
            AppData.SubscribeToScanner(BarcodeScanned);
            AppData.CheckLastBarcode(true);
            Refresh();
        }

        protected override void OnPause()
        {
            AppData.UnsubscribeToScanner(BarcodeScanned);
            base.OnPause();
        }

        public override void BroadcastReceived(Intent intent)
        {
            base.BroadcastReceived(intent);
            // Any other broadcast gets only the base class handling.
            if (intent.Action == Consts.TRANSACTION_UPDATED || intent.Action == "Com.Melrivik.Omni.Pos.RetailItemAddedToTransaction")
            {
                Refresh();
            }
        }

        protected override async void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Every activity result is passed on to CardPaymentFlow after the base class has
            // handled it.
            await cardPaymentFlow.OnActivityResult(requestCode, resultCode, data);
        }

        private string LineTitle(SaleLine line)
        {
            // Voided lines stay in the list, with the void text added after the description.
            return line.Item.Description + (line.Voided ? " (" + GetString(Resource.String.pos_void_line) + ")" : "");
        }

        private string LineSubtitle(SaleLine line)
        {
            // The quantity shows up to three decimals, with trailing zeros dropped: 2 shows as
            // "2", 1.25 as "1.25" and 0.33333 as "0.333".
            return line.Quantity.ToString("0.###", CultureInfo.InvariantCulture) + "  " + line.GrossAmount.RoundForDisplay(true, DecimalUtils.GetDecimalFormat(this));
        }

        private void Refresh()
        {
            var transaction = AppData.Transaction;
            // With no sale the list gets null, and the total, balance and contact fields are
            // emptied.
            adapter.SetItems(transaction?.SaleLines);
            string format = DecimalUtils.GetDecimalFormat(this);
            total.Text = transaction == null ? "" : string.Format(GetString(Resource.String.pos_total), transaction.GrossAmount.RoundForDisplay(true, format));
            balance.Text = transaction == null ? "" : string.Format(GetString(Resource.String.pos_balance), transaction.BalanceAmount.RoundForDisplay(true, format));
            // A member's name is shown ahead of a customer's, and the field is empty when the sale
            // has neither.
            contact.Text = transaction?.LoyaltyContact?.Name ?? transaction?.Customer?.Name ?? "";
            UpdateDrawer();
        }

        private void BarcodeScanned(string code, BarcodeType type)
        {
            // The add is run on the UI thread, and the scanner callback returns without waiting
            // for it.
            RunOnUiThread(async () => await itemModel.AddItemToTransactionByItemBarcode(code));
        }

        /// <summary>
        /// The text is tried as a barcode first and then as an item id; an item id with variants
        /// opens the variant picker.
        /// </summary>
        private async void AddItem(string code)
        {
            if (string.IsNullOrWhiteSpace(code))
            {
                return;
            }
            // The input box is cleared only after the blank check, so blank input is left as it
            // was typed.
            itemInput.Text = "";
            // The barcode lookup gets the text as typed, and the id lookup gets it trimmed.
            // Example: " 1000 " is first looked up as a barcode with its spaces; if no item
            // matches, it is looked up as item id "1000".
            var result = await itemModel.GetRetailItemByBarcode(code, false);
            if (result != null && !(result.RetailItem is UnknownRetailItem))
            {
                await itemModel.AddItemToTransactionByItemBarcode(code);
                return;
            }
            var item = itemModel.GetRetailItemById(code.Trim(), "");
            if (!(item is UnknownRetailItem))
            {
                transactionModel.AddItemToRetailTransaction(item);
            }
            else
            {
                Toast.MakeText(this, string.Format(GetString(Resource.String.item_not_found), code.Trim()), ToastLength.Short).Show();
            }
        }

        /// <summary>
        /// The typed amount, or the balance when none is typed, in the store currency.
        /// </summary>
        private Money TenderAmount()
        {
            var currency = AppData.TerminalGetCurrent(this).Store.Currency;
            // Example: with a balance of 25.00, typing "10" tenders 10 and clears the box. Typing
            // "abc" is not parsed, so 25.00 is tendered and the text stays in the box.
            if (decimal.TryParse(tenderAmount.Text, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal amount))
            {
                tenderAmount.Text = "";
                return new Money(amount, currency);
            }
            // Only the number is taken from the balance; the currency always comes from the store.
            return new Money(AppData.Transaction.BalanceAmount.Value, currency);
        }

        private bool HasSale()
        {
            // Every payment button and most line actions need this to be true, so nothing is paid
            // on a missing or empty sale.
            return AppData.Transaction != null && !AppData.Transaction.IsEmpty();
        }

        private async void PayCash()
        {
            if (!HasSale())
            {
                return;
            }
            // Tendered runs only when the model accepts the tender.
            if (transactionModel.AddCashTender(AppData.Transaction, TenderAmount()))
            {
                await Tendered();
            }
        }

        private async void PayCurrency()
        {
            if (!HasSale())
            {
                return;
            }
            string code = await AskText(Resource.String.pos_currency_code);
            // Cancelling the currency code skips the amount question. Cancelling either question,
            // or typing an amount that does not parse, ends without a tender.
            string amountText = code == null ? null : await AskText(Resource.String.pos_enter_value);
            if (amountText == null || !decimal.TryParse(amountText, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal amount))
            {
                return;
            }
            try
            {
                // An unknown currency code, or any failure while looking it up or adding the
                // tender, goes to HandleUIException instead of escaping the async void handler.
                var currency = currencyModel.GetCurrency(code.Trim());
                if (transactionModel.AddCurrencyTender(AppData.Transaction, amount, currency, currencyModel.GetCurrencyExchRate(currency.Id)))
                {
                    await Tendered();
                }
            }
            catch (Exception ex)
            {
                transactionModel.HandleUIException(ex);
            }
        }

        /// <summary>
        /// Points pay in the store currency at the rate of the "LOY" points currency.
        /// </summary>
        private async void PayPoints()
        {
            // Points need a member on the sale; without one the button does nothing.
            if (!HasSale() || AppData.Transaction.LoyaltyContact == null)
            {
                return;
            }
            try
            {
                // As with cash, the amount is the typed value or, when nothing usable is typed,
                // the balance.
                if (transactionModel.AddPointTender(AppData.Transaction, TenderAmount(), currencyModel.GetCurrencyExchRate("LOY")))
                {
                    await Tendered();
                }
            }
            catch (Exception ex)
            {
                transactionModel.HandleUIException(ex);
            }
        }

        private async void PayCard()
        {
            if (!HasSale())
            {
                return;
            }
            // Stored before the purchase starts, so a later recovery or void uses the same amount.
            cardAmount = TenderAmount();
            await cardPaymentFlow.Purchase(this, cardAmount);
        }

        /// <summary>
        /// Cash paid over the balance is given back as change (the change line is negative, the
        /// toast shows the amount handed back). A sale paid in full is posted.
        /// </summary>
        private async Task Tendered()
        {
            var transaction = AppData.Transaction;
            // Change is given only on a sale with a positive total. Example: gross 20.00 paid with
            // 25.00 cash leaves a balance of -5.00; CashBack adds the change line and the toast
            // shows 5.00. A sale with a negative gross gets no change line.
            if (transaction.BalanceAmount.Value < 0 && transaction.GrossAmount.Value > 0)
            {
                var change = transactionModel.CashBack(transaction);
                Toast.MakeText(this, string.Format(GetString(Resource.String.pay_change), new Money(-change.Amount.Value, change.Amount.Currency).RoundForDisplay(true, DecimalUtils.GetDecimalFormat(this))), ToastLength.Short).Show();
            }
            Refresh();
            // A sale that is not concluded stays open for more tenders.
            if (transaction.GetStatus(false) != TransactionStatus.Concluded)
            {
                return;
            }
            await Post();
        }

        /// <summary>
        /// The paid sale is posted (kept offline when the server is marked away), printed and
        /// e-mailed, and the next sale starts empty. A post that fails leaves the sale paid on the
        /// screen, and the side menu posts it again.
        /// </summary>
        private async Task Post()
        {
            // Connectivity is read before the post, and its negation is passed to the receipt
            // print.
            bool online = AppData.NetworkManagerGetCurrent(this).IsConnected;
            if (!await transactionModel.PostRetailTransactionRemotelyAsync(false))
            {
                return;
            }
            await printModel.PrintTransactionReceipt(AppData.Transaction, !online);
            // A member's e-mail is chosen first, and the customer's receipt e-mail is used only
            // when the member's is null. A member e-mail that is empty but not null is therefore
            // chosen, and no mail is sent.
            if (!string.IsNullOrEmpty(AppData.Transaction.LoyaltyContact?.Email ?? AppData.Transaction.Customer?.ReceiptEmail))
            {
                await transactionModel.EmailReceipt(null);
            }
            // Clearing the transaction makes the next sale start empty, and Refresh then empties
            // the screen.
            AppData.Transaction = null;
            Refresh();
        }

        /// <summary>
        /// Null when the dialog is cancelled.
        /// </summary>
        private async Task<string> AskText(int messageId)
        {
            var dialog = new EditTextDialog(this);
            dialog.SetMessage(messageId);
            dialog.SetPositiveButton(Resource.String.ok);
            dialog.SetNegativeButton(Resource.String.cancel);
            return await dialog.Show() == AsyncDialog.PosDialogResult.Ok ? dialog.EditText.Text : null;
        }

        private async Task<decimal?> AskDecimal(int messageId)
        {
            string text = await AskText(messageId);
            // A cancelled dialog gives null, which TryParse rejects, so both cancel and unreadable
            // input return null.
            return decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal value) ? value : (decimal?)null;
        }

        #region IPurchaseController
        public async Task PrintReceipts(AuthorizationStatus authorizationStatus)
        {
            Refresh();
            // Any status other than Authorized shows the failed-payment dialog and skips Tendered,
            // so the sale is neither concluded nor posted from here.
            if (authorizationStatus != AuthorizationStatus.Authorized)
            {
                await transactionModel.ShowDialogAsync(Resource.String.ErrorFailedPayment);
                return;
            }
            // With the card receipts printed together with the sale receipt, nothing is printed
            // here.
            if (!PreferenceUtils.GetBool(this, "PrinterPrintReceiptsWithTransactionReceipt"))
            {
                // The customer copy is printed for the last tender line, which is taken to be the
                // card payment just authorised.
                var tenderLines = AppData.Transaction.TenderLines;
                await printModel.PrintTenderLineReceipt(tenderLines[tenderLines.Count - 1], false, PrintModel.ReceiptType.Customer);
            }
            // Tendered runs whether or not a card receipt was printed here.
            await Tendered();
        }

        public async Task RecoverTransaction()
        {
            // Recovery is given the amount of the last card purchase started from this screen.
            await cardPaymentFlow.RecoverLastTransaction(cardAmount);
        }

        public async void Void(string eftTransactionId)
        {
            await cardPaymentFlow.Void(eftTransactionId, cardAmount);
        }

        public async void SignatureScreen()
        {
            await transactionModel.ShowDialogAsync(Resource.String.pos_signature);
        }

        public async void CheckTransactionStatus()
        {
            // Checking the status is handled the same way as recovering the last transaction.
            await RecoverTransaction();
        }
        #endregion

        protected override List<DrawerMenuItem> CreateItems()
        {
            // Each enabled flag is read once, when the list is built. Line and discount actions
            // need a non-empty sale, Recall needs no sale or an empty one, and PostSale needs a
            // non-empty sale that is concluded.
            bool hasSale = HasSale();
            return new List<DrawerMenuItem>
            {
                new DrawerMenuItem {Title = GetString(Resource.String.HEADER_OPERATIONS), IsHeader = true},
                Item(Resource.String.pos_item_search, PosActionTypes.ItemSearch, true),
                Item(Resource.String.pos_void_line, PosActionTypes.VoidLine, hasSale),
                Item(Resource.String.pos_increase_qty, PosActionTypes.IncreaseQty, hasSale),
                Item(Resource.String.pos_decrease_qty, PosActionTypes.DecreaseQty, hasSale),
                Item(Resource.String.pos_set_qty, PosActionTypes.SetQty, hasSale),
                Item(Resource.String.pos_price_override, PosActionTypes.PriceOverride, hasSale),
                Item(Resource.String.pos_line_discount_percent, PosActionTypes.LineDiscountPercent, hasSale),
                Item(Resource.String.pos_line_discount_amount, PosActionTypes.LineDiscountAmount, hasSale),
                Item(Resource.String.pos_total_discount_percent, PosActionTypes.TotalDiscountPercent, hasSale),
                Item(Resource.String.pos_total_discount_amount, PosActionTypes.TotalDiscountAmount, hasSale),
                Item(Resource.String.pos_return_next_line, PosActionTypes.ReturnNextLine, AppData.Transaction != null),
                Item(Resource.String.home_loyalty_customer, PosActionTypes.LoyaltyOrCustomer, true),
                Item(Resource.String.pos_remove_member, PosActionTypes.RemoveMember, AppData.Transaction?.LoyaltyContact != null),
                Item(Resource.String.pos_remove_customer, PosActionTypes.RemoveCustomer, AppData.Transaction?.Customer != null),
                new DrawerMenuItem {Title = GetString(Resource.String.Services), IsHeader = true},
                Item(Resource.String.pos_suspend, PosActionTypes.Suspend, hasSale),
                Item(Resource.String.pos_recall, PosActionTypes.Recall, AppData.Transaction == null || AppData.Transaction.IsEmpty()),
                Item(Resource.String.ViewTenderLines, PosActionTypes.TenderLines, AppData.Transaction != null),
                Item(Resource.String.VoidTransaction, PosActionTypes.VoidTransaction, AppData.Transaction != null),
                Item(Resource.String.pos_post_sale, PosActionTypes.PostSale, hasSale && AppData.Transaction.GetStatus(false) == TransactionStatus.Concluded),
            };
        }

        private DrawerMenuItem Item(int title, PosActionTypes actionType, bool enabled)
        {
            return new DrawerMenuItem { Title = GetString(title), ActionType = (int)actionType, IsEnabled = enabled };
        }

        protected override async void ItemSelected(int actionType)
        {
            // The drawer is closed before any dialog opens or any other screen starts.
            CloseDrawer();
            var action = (PosActionTypes)actionType;
            // Example: SetQty lies within the range and needs a selected line, while
            // TotalDiscountPercent lies after it and does not.
            var lineAction = action >= PosActionTypes.VoidLine && action <= PosActionTypes.LineDiscountAmount;
            // A tapped line that has since left the sale, for example after a recall or a new
            // sale, fails the Contains check, and the select-line dialog is shown.
            if (lineAction && (selectedLine == null || !AppData.Transaction.SaleLines.Contains(selectedLine)))
            {
                await transactionModel.ShowDialogAsync(Resource.String.pos_select_line);
                return;
            }

            decimal? value;
            switch (action)
            {
                case PosActionTypes.ItemSearch:
                    Start(typeof(RetailScanLookupActivity));
                    break;
                case PosActionTypes.VoidLine:
                    transactionModel.VoidSaleLine(selectedLine);
                    break;
                case PosActionTypes.IncreaseQty:
                    transactionModel.IncreaseSaleLineQty(selectedLine);
                    break;
                case PosActionTypes.DecreaseQty:
                    transactionModel.DecreaseSaleLineQty(selectedLine);
                    break;
                case PosActionTypes.SetQty:
                    // Each value action asks for a decimal, and a cancelled or unreadable entry
                    // leaves the sale unchanged.
                    if ((value = await AskDecimal(Resource.String.pos_set_qty)) != null)
                        transactionModel.OverrideSaleLineQty(selectedLine, value.Value);
                    break;
                case PosActionTypes.PriceOverride:
                    if ((value = await AskDecimal(Resource.String.pos_price_override)) != null)
                        transactionModel.OverrideSaleLinePrice(selectedLine, value.Value);
                    break;
                case PosActionTypes.LineDiscountPercent:
                    if ((value = await AskDecimal(Resource.String.pos_line_discount_percent)) != null)
                        transactionModel.LineDiscountPercentage(selectedLine, value.Value);
                    break;
                case PosActionTypes.LineDiscountAmount:
                    if ((value = await AskDecimal(Resource.String.pos_line_discount_amount)) != null)
                        transactionModel.LineDiscountAmount(selectedLine, value.Value);
                    break;
                case PosActionTypes.TotalDiscountPercent:
                    if ((value = await AskDecimal(Resource.String.pos_total_discount_percent)) != null)
                        transactionModel.SetTransactionManualDiscountPercent(value.Value);
                    break;
                case PosActionTypes.TotalDiscountAmount:
                    if ((value = await AskDecimal(Resource.String.pos_total_discount_amount)) != null)
                        transactionModel.SetTransactionTotalDiscountAmount(value.Value);
                    break;
                case PosActionTypes.ReturnNextLine:
                    transactionModel.ReturnNextSaleLine();
                    break;
                case PosActionTypes.LoyaltyOrCustomer:
                    // When home is already in the back stack, ClearTop with SingleTop closes this
                    // screen and hands the intent to home's OnNewIntent, where the
                    // LoyaltyOrCustomer extra opens the search.
                    Intent intent = new Intent();
                    intent.SetClass(this, typeof(RetailHomeActivity));
                    intent.AddFlags(ActivityFlags.SingleTop);
                    intent.AddFlags(ActivityFlags.ClearTop);
                    intent.PutExtra("LoyaltyOrCustomer", true);
                    StartActivity(intent);
                    break;
                case PosActionTypes.RemoveMember:
                    transactionModel.RemoveLoyaltyContactFromTransaction();
                    break;
                case PosActionTypes.RemoveCustomer:
                    transactionModel.RemoveCustomerFromTransaction();
                    break;
                case PosActionTypes.Suspend:
                    // Refresh runs after the suspend whatever its outcome.
                    await transactionModel.SuspendTransactionRemotelyWithDialog();
                    Refresh();
                    break;
                case PosActionTypes.Recall:
                    await Recall();
                    break;
                case PosActionTypes.TenderLines:
                    Start(typeof(TenderLineActivity));
                    break;
                case PosActionTypes.VoidTransaction:
                    // The screen is redrawn only when the void is confirmed.
                    if (await transactionModel.VoidTransactionWithConfirmation())
                    {
                        Refresh();
                    }
                    break;
                case PosActionTypes.PostSale:
                    await Post();
                    break;
            }
        }

        /// <summary>
        /// The sale is recalled by the identifier it was suspended with; an identifier the store
        /// does not know is passed on as it is, so the service reports it.
        /// </summary>
        private async Task Recall()
        {
            string identifier = await AskText(Resource.String.transaction_identifer);
            if (identifier == null)
            {
                return;
            }
            // The list is fetched for the current store only.
            var suspended = await transactionModel.GetAllSuspendedTransactions(AppData.TerminalGetCurrent(this).Store.Id);
            // The trimmed identifier is matched against each suspended sale's description,
            // ignoring case. Example: typing " table 4 " matches a sale described "Table 4", and
            // that sale's Id is fetched. A null list gives no match.
            var match = suspended?.FirstOrDefault(x => string.Equals(x.Description, identifier.Trim(), StringComparison.OrdinalIgnoreCase));
            await transactionModel.GetSavedRetailTransactionRemotely(match?.Id ?? identifier.Trim());
            Refresh();
        }

        private void Start(Type activity)
        {
            Intent intent = new Intent();
            intent.SetClass(this, activity);
            StartActivity(intent);
        }

        /// <summary>
        /// The line actions lie between VoidLine and LineDiscountAmount.
        /// </summary>
        enum PosActionTypes
        {
            /// <summary>
            /// None takes the value 0 and has no menu item.
            /// </summary>
            None,
            ItemSearch,
            VoidLine,
            IncreaseQty,
            DecreaseQty,
            SetQty,
            PriceOverride,
            LineDiscountPercent,
            LineDiscountAmount,
            TotalDiscountPercent,
            TotalDiscountAmount,
            ReturnNextLine,
            LoyaltyOrCustomer,
            RemoveMember,
            RemoveCustomer,
            Suspend,
            Recall,
            TenderLines,
            VoidTransaction,
            PostSale,
        }
    }
}
