/*
 * Runs the point-of-sale flow for the current retail transaction held in AppData.Transaction. It
 * creates that transaction on demand, edits its lines, discounts, customer and loyalty contact,
 * adds tender lines, and suspends, voids, calculates or posts it. Most edits call one method on
 * the transaction and then broadcast TRANSACTION_UPDATED. Remote work goes through the Omniservice
 * repositories when the network manager reports a connection. Otherwise it falls back to the
 * SQLite repository, where offline transactions wait until PostOfflineTransactionsRemotely sends
 * them. Many operations catch exceptions and report them through dialogs or logging, returning
 * false or null instead of throwing.
 */
using Android.Content;
using Infrastructure.Data.SQLite.Pos;
using Infrastructure.Data.SQLite.Pos.Log;
using Infrastructure.Data.SQLite.Pos.Transactions;
using MelriVik.Omni.Domain.DataModel.Base;
using MelriVik.Omni.Domain.DataModel.Base.Printer;
using MelriVik.Omni.Domain.DataModel.Base.Retail;
using MelriVik.Omni.Domain.DataModel.Base.Setup;
using MelriVik.Omni.Domain.DataModel.Loyalty.Members;
using MelriVik.Omni.Domain.DataModel.Pos.Currencies;
using MelriVik.Omni.Domain.DataModel.Pos.Items;
using MelriVik.Omni.Domain.DataModel.Pos.Items.SpecialCase;
using MelriVik.Omni.Domain.DataModel.Pos.Log;
using MelriVik.Omni.Domain.DataModel.Pos.Payments;
using MelriVik.Omni.Domain.DataModel.Pos.Replication;
using MelriVik.Omni.Domain.DataModel.Pos.TenderTypes;
using MelriVik.Omni.Domain.DataModel.Pos.TenderTypes.SpecialCase;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions.Exceptions;
using MelriVik.Omni.Domain.Services.Pos.Calculation;
using MelriVik.Omni.Domain.Services.Pos.Log;
using MelriVik.Omni.Domain.Services.Pos.TenderTypes;
using MelriVik.Omni.Domain.Services.Pos.Transactions;
using MelriVik.Omni.GUIExtensions.Android.Dialog;
using Presentation.Activities.SelectVariant;
using Presentation.Activities.TenderLine;
using Presentation.Dialogs;
using Presentation.Utils;
using Presentation.Utils.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ICalcDiscountRepository = MelriVik.Omni.Domain.Services.Pos.Calculation.Interfaces.ICalcDiscountRepository;
using ICalcPriceRepository = MelriVik.Omni.Domain.Services.Pos.Calculation.Interfaces.ICalcPriceRepository;
using ICalcTaxRepository = MelriVik.Omni.Domain.Services.Pos.Calculation.Interfaces.ICalcTaxRepository;

namespace Presentation.Models
{
    /// <summary>
    /// Keeps no transaction of its own. Methods read, mutate or replace AppData.Transaction, so an
    /// instance created on any screen acts on the same transaction as the others.
    /// </summary>
    public class TransactionModel : BaseModel
    {
        TransactionService transactionService;
        TenderTypeService tenderTypeService;
        ITenderTypeRepository tenderTypeRepository;
        IRemoteTransactionRepository remoteTransactionRepository;
        /// <summary>
        /// SQLite repository used for the journal, offline transactions and local calculation data.
        /// It is a separate instance from the one passed to transactionService in the constructor.
        /// </summary>
        TransactionRepository localTransactionRepository;
        /// <summary>
        /// Omniservice terminal repository. It is forwarded to the service when creating,
        /// suspending and posting transactions.
        /// </summary>
        private MelriVik.Omni.Domain.Services.Pos.Terminals.IRemoteTerminalRepository remoteTerminalRepository;
        /// <summary>
        /// Static with a count of one, so only one PostOfflineTransactionsRemotely run can be
        /// inside its send loop at a time across every TransactionModel instance. Later callers
        /// wait at WaitAsync until the running one releases.
        /// </summary>
        static SemaphoreSlim postOfflineSemaphoreSlim = new SemaphoreSlim(1, 1);

        PrintModel printModel;

        /// <summary>
        /// Builds every repository and service directly, with no injection. tenderTypeRepository is
        /// shared between tenderTypeService and the refund and offline posting calls, so tender
        /// lookups and posting use the same SQLite tender source.
        /// </summary>
        public TransactionModel(Context context, Utils.IRefreshListener refreshListener = null)
                        : base(context, refreshListener, true)
        {
            tenderTypeRepository = new Infrastructure.Data.SQLite.Pos.TenderTypes.TenderTypeRepository();
            transactionService = new TransactionService(new Infrastructure.Data.SQLite.Pos.Transactions.TransactionRepository());
            tenderTypeService = new TenderTypeService(tenderTypeRepository);
            remoteTransactionRepository = new MelriVik.Omni.Infrastructure.Data.Omniservice.Pos.Transactions.TransactionRepository();
            localTransactionRepository = new Infrastructure.Data.SQLite.Pos.Transactions.TransactionRepository();
            remoteTerminalRepository = new MelriVik.Omni.Infrastructure.Data.Omniservice.Pos.Terminals.TerminalRepository();
            printModel = new PrintModel(context);
        }

        #region Transaction methods

        /// <summary>
        /// When the item has variants, nothing is added here. SelectVariantActivity is started with
        /// the item id and quantity as extras instead. Items without variants go straight to the
        /// overload below with a null variant.
        /// </summary>
        public void AddItemToRetailTransaction(RetailItem item, int qty = 1)
        {
            RetailItemModel itemModel = new RetailItemModel(Context);
            if (itemModel.RetailItemHasVariant(item.Id))
            {
                Intent intent = new Intent();
                intent.SetClass(Context, typeof(SelectVariantActivity));
                intent.PutExtra("RetailItemId", item.Id);
                intent.PutExtra("RetailItemQty", qty);
                Context.StartActivity(intent);
            }
            else
            {
                AddItemToRetailTransaction(item, null, qty);
            }
        }

        /// <summary>
        /// async void, so callers cannot await the add or observe its completion. The passed item
        /// only supplies its id and unit of measure; the line is built from the item reloaded
        /// through RetailItemModel.
        /// </summary>
        public async void AddItemToRetailTransaction(RetailItem item, MelriVik.Omni.Domain.DataModel.Base.Retail.VariantRegistration variant, decimal qty = 1, int originalTransactionLineNo = 0, SaleLine saleLine = null)
        {
            RetailItemModel retailItemModel = new RetailItemModel(Context);
            // An item with no unit of measure is looked up with an empty unit id rather than null.
            var uomId = string.Empty;
            if (item.UnitOfMeasure != null)
            {
                uomId = item.UnitOfMeasure.Id;
            }
            item = retailItemModel.GetRetailItemById(item.Id, uomId);
            // An UnknownRetailItem returned by the lookup ends the call with no transaction
            // created, no line added and no broadcast.
            if (!(item is UnknownRetailItem))
            {
                // Creation may fail and leave AppData.Transaction null; the item is then not
                // added.
                if (!await CreateRetailTransaction())
                {
                    return;
                }
                // Set on the freshly loaded item, because the reload replaced the object the
                // caller passed. The one-argument overload passes null here.
                item.SelectedVariant = variant;
                transactionService.AddItemToRetailTransaction(AppData.Transaction, item, qty, originalTransactionLineNo, false, saleLine);

                // Uses its own action string rather than TRANSACTION_UPDATED. Listeners for the
                // generic update do not receive this add.
                SendBroadcast("Com.Melrivik.Omni.Pos.RetailItemAddedToTransaction");
            }
        }

        public async void VoidSaleLine(SaleLine line)
        {
            // Staff without the void-line right need a manager to approve in
            // ManagerPermissionDialog. Any result other than YES leaves the line untouched.
            if (!AppData.TerminalGetCurrent(Context).Staff.CanVoidLine())
            {
                ManagerPermissionDialog dialog = new ManagerPermissionDialog(Context, PermissionEntry.VoidLine);
                if (await dialog.Show() != AsyncDialog.PosDialogResult.YES)
                {
                    return;
                }
            }

            AppData.Transaction.VoidLine(line.LineNumber);

            SendBroadcast(Consts.TRANSACTION_UPDATED);
        }

        public void DecreaseSaleLineQty(SaleLine line)
        {
            // No permission check and no error handling here. Whatever DecrementQty throws
            // propagates to the caller, and the broadcast is then skipped.
            AppData.Transaction.DecrementQty(line.LineNumber);
            SendBroadcast(Consts.TRANSACTION_UPDATED);
        }

        public void IncreaseSaleLineQty(SaleLine line, decimal returnQuantity = 0)
        {
            // returnQuantity defaults to 0 and is passed through unchanged to IncrementQty.
            AppData.Transaction.IncrementQty(line.LineNumber, returnQuantity);
            SendBroadcast(Consts.TRANSACTION_UPDATED);
        }

        public void LineDiscountPercentage(SaleLine line, decimal percentage)
        {
            // The broadcast sits inside the try, so a rejected percentage leaves the screen
            // without an update event. The user gets either the specific dialog or the generic
            // handler.
            try
            {
                AppData.Transaction.SetManualDiscountPercentage(line.LineNumber, percentage);
                SendBroadcast(Consts.TRANSACTION_UPDATED);
            }
            catch (LineDiscountPercentageTooHighException)
            {
                ShowDialog(Resource.String.line_discount_percentage_too_high);
            }
            catch (Exception ex)
            {
                HandleUIException(ex);
            }
        }

        public void LineDiscountAmount(SaleLine line, decimal amount)
        {
            // Same pattern as the percentage variant. An amount larger than the line amount is
            // reported by its own message, and nothing is broadcast on failure.
            try
            {
                AppData.Transaction.SetManualDiscountAmount(line.LineNumber, amount);
                SendBroadcast(Consts.TRANSACTION_UPDATED);
            }
            catch (LineDiscountHigherThanSaleLineAmountException)
            {
                ShowDialog(Resource.String.line_discount_amount_is_too_high);
            }
            catch (Exception ex)
            {
                HandleUIException(ex);
            }
        }

        public void OverrideSaleLineQty(SaleLine line, decimal qty)
        {
            // No validation or catching here, unlike the discount setters. Rules on the quantity
            // are whatever SetQty enforces, and its exceptions reach the caller.
            AppData.Transaction.SetQty(line.LineNumber, qty);
            SendBroadcast(Consts.TRANSACTION_UPDATED);
        }

        public void OverrideSaleLinePrice(SaleLine line, decimal price)
        {
            AppData.Transaction.PriceOverride(line.LineNumber, price);
            SendBroadcast(Consts.TRANSACTION_UPDATED);
        }

        public async void ReturnNextSaleLine()
        {
            // Permission is asked on every call, including the call that turns the flag back off.
            if (!AppData.TerminalGetCurrent(Context).Staff.CanReturnInTransaction())
            {
                ManagerPermissionDialog dialog = new ManagerPermissionDialog(Context, PermissionEntry.ReturnInTransaction);
                if (await dialog.Show() != AsyncDialog.PosDialogResult.YES)
                {
                    return;
                }
            }

            // Toggles rather than sets the flag, so two successful calls leave the next line as a
            // normal sale again.
            AppData.Transaction.ReturnNextSaleLine = !AppData.Transaction.ReturnNextSaleLine;
            SendBroadcast(Consts.TRANSACTION_UPDATED);
        }

        RetailTransaction CreateLocalRetailTransaction()
        {
            // The same SQLite repository is cast to all three calculation interfaces. Discount,
            // price and tax data for a locally created transaction therefore all come from local
            // storage.
            return transactionService.CreateRetailTransaction(AppData.TerminalGetCurrent(Context), remoteTerminalRepository,
                new MelriVik.Omni.Domain.Services.Pos.Calculation.Calculation((ICalcDiscountRepository)localTransactionRepository, (ICalcPriceRepository)localTransactionRepository, (ICalcTaxRepository)localTransactionRepository));
        }

        /// <summary>
        /// Idempotent. When a transaction already exists it returns true at once with no dialog, so
        /// callers can invoke it before every edit.
        /// </summary>
        public async Task<bool> CreateRetailTransaction()
        {
            if (AppData.Transaction == null)
            {
                PosProgressDialog dialog = new PosProgressDialog(Context);
                dialog.SetMessage(Context.GetString(Resource.String.transaction_creation));
                dialog.Show();

                try
                {
                    // AppData.Transaction is assigned only when creation succeeds. After a failure
                    // it stays null and false is returned once the error dialog completes.
                    AppData.Transaction = CreateLocalRetailTransaction();
                    SendBroadcast(Consts.TRANSACTION_UPDATED);
                }
                catch (Exception)
                {
                    await ShowDialogAsync(Resource.String.transaction_could_not_be_created);
                    return false;
                }
                finally
                {
                    // Runs on both paths, so the progress dialog is dismissed whether creation
                    // succeeded or failed.
                    dialog.Dismiss();
                }
            }

            return true;
        }

        /// <summary>
        /// Starts a refund. It ensures a transaction exists, then records where the original sale
        /// came from. A non-empty RefundedReceiptNo later makes PostRetailTransactionRemotelyAsync
        /// route posting through PostRefundTransactionAsync. If a transaction already existed,
        /// these fields are written onto that existing one.
        /// </summary>
        public async Task CreateRetailTransaction(RetailTransaction retailTransaction)
        {
            // When creation fails, the refund references are not set and the caller gets no
            // indication beyond the error dialog.
            if (!await CreateRetailTransaction())
            {
                return;
            }
            AppData.Transaction.RefundedReceiptNo = retailTransaction.ReceiptNumber;
            AppData.Transaction.RefundedFromStoreNo = retailTransaction.Terminal.Store.Id;
            AppData.Transaction.RefundedFromTerminalNo = retailTransaction.Terminal.Id;
            AppData.Transaction.RefundedFromTransNo = retailTransaction.Id;
        }

        public async Task<bool> ValidateCardTenderCanBeAddedToTransaction(Money amount)
        {
            try
            {
                // The store id comes from the current terminal, not from the transaction.
                return transactionService.ValidateCardTenderCanBeAddedToTransaction(tenderTypeService, AppData.Transaction, amount, AppData.TerminalGetCurrent(Context).Store.Id);
            }
            catch (Exception ex)
            {
                await HandleUIExceptionAsync(ex);
            }
            // Reached only after an exception, so callers get false both when the service rejects
            // the amount and when validation fails with an error.
            return false;
        }

        public void AddIncomeExpenseToTransaction(string accountNumber, decimal amount, string tenderLineReference)
        {
            // Terminals of type TransactionFree skip this entirely. Otherwise the returned
            // transaction replaces AppData.Transaction, with no broadcast.
            if (AppData.TerminalGetCurrent(Context).TerminalType != TerminalType.TransactionFree)
            {
                AppData.Transaction = transactionService.AddIncomeExpenseToRetailTransaction(AppData.Transaction, accountNumber, amount, tenderLineReference);
            }
        }

        public void SetTransactionManualDiscountPercent(decimal percentage)
        {
            // Transaction-wide discount. Each known rejection maps to its own message: a
            // percentage that is too high, or a gross amount of zero. A rejected value produces no
            // broadcast.
            try
            {
                AppData.Transaction.SetManualDiscountPercentage(percentage);
                SendBroadcast(Consts.TRANSACTION_UPDATED);
            }
            catch (TotalDiscountPercentageTooHighException)
            {
                ShowDialog(Resource.String.total_discount_percentage_too_high);
            }
            catch (TotalDiscountZeroGrossAmountException)
            {
                ShowDialog(Resource.String.total_discount_gross_amount_zero);
            }
            catch (Exception ex)
            {
                HandleUIException(ex);
            }
        }

        public void SetTransactionTotalDiscountAmount(decimal amount)
        {
            try
            {
                // Transaction-wide amount discount. An amount above the transaction balance is
                // reported through its own message and nothing is broadcast.
                AppData.Transaction.SetManualDiscountAmount(amount);
                SendBroadcast(Consts.TRANSACTION_UPDATED);
            }
            catch (TotalDiscountHighterThanTransactionBalanceException)
            {
                ShowDialog(Resource.String.total_discount_higher_than_balance);
            }
            catch (Exception ex)
            {
                HandleUIException(ex);
            }
        }

        public async Task DeleteLocalRetailTransaction()
        {
            // Errors are only logged, so callers proceed as if the unfinished copy were gone.
            // Reading AppData.Transaction.Id inside the try means a null transaction also ends in
            // this catch.
            try
            {
                await transactionService.DeleteUnfinishedTransactionAsync(AppData.Transaction.Id, new Infrastructure.Data.SQLite.Pos.ServiceContext());
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        public async Task SaveLocalRetailTransaction()
        {
            try
            {
                // With no current transaction nothing is saved, and no error is logged.
                if (AppData.Transaction != null)
                {
                    await transactionService.SaveUnfinishedTransactionAsync(AppData.Transaction);
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        public RetailTransaction LoadUnconcludedTransaction()
        {
            try
            {
                // Any failure is swallowed and turned into null. Callers therefore see the same
                // result for "nothing stored" and "could not read".
                return transactionService.GetUnfinishedTransaction(new Infrastructure.Data.SQLite.Pos.ServiceContext());
            }
            catch (Exception) { }

            return null;
        }

        public void AddLoyaltyContactToTransaction(MemberContact contact)
        {
            // No null check on AppData.Transaction in this and the following customer and contact
            // methods. They expect a transaction to exist already.
            AppData.Transaction.AddLoyaltyContact(contact);
            SendBroadcast(Consts.TRANSACTION_UPDATED);
        }

        public void RemoveLoyaltyContactFromTransaction()
        {
            AppData.Transaction.RemoveLoyaltyContact();
            SendBroadcast(Consts.TRANSACTION_UPDATED);
        }

        public void AddCustomerToTransaction(Customer customer)
        {
            AppData.Transaction.AddCustomer(customer);
            SendBroadcast(Consts.TRANSACTION_UPDATED);
        }

        public void RemoveCustomerFromTransaction()
        {
            AppData.Transaction.ClearCustomer();
            SendBroadcast(Consts.TRANSACTION_UPDATED);
        }

        public async Task SaveTransactionToJournal(RetailTransaction transaction)
        {
            try
            {
                // The journal lives in the local SQLite repository.
                // PostRetailTransactionRemotelyAsync checks it to detect transactions already
                // posted.
                await transactionService.SaveTransactionToJournalAsync(localTransactionRepository, transaction);
            }
            catch (Exception ex)
            {
                await HandleUIExceptionAsync(ex);
            }
        }

        public async Task<List<RetailTransaction>> LoadTransactionsFromJournal()
        {
            List<RetailTransaction> transactions = null;
            try
            {
                // Returns null, not an empty list, when loading fails.
                transactions = await transactionService.LoadTransactionsFromJournalAsync(localTransactionRepository);
            }
            catch (Exception ex)
            {
                await HandleUIExceptionAsync(ex);
            }

            return transactions;
        }

        public async Task<RetailTransaction> LoadTransactionFromJournal(string id)
        {
            RetailTransaction transaction = null;
            try
            {
                transaction = await transactionService.LoadTransactionFromJournalAsync(localTransactionRepository, id);
            }
            catch (Exception ex)
            {
                await HandleUIExceptionAsync(ex);
            }

            return transaction;
        }

        public async Task<List<OffLineTransaction>> GetOffLineTransactions(bool silent)
        {
            List<OffLineTransaction> transactions = null;
            try
            {
                // silent is not passed to the service. It only feeds the second argument of
                // HandleUIExceptionAsync, negated.
                transactions = await transactionService.GetOffLineTransactionsAsync(localTransactionRepository, false);
            }
            catch (Exception ex)
            {
                await HandleUIExceptionAsync(ex, !silent);
            }

            return transactions;
        }

        public async Task<OffLineTransaction> GetOffLineTransaction(string id, bool silent)
        {
            OffLineTransaction transaction = null;
            try
            {
                // Loads a single offline record by transaction id. PostOfflineTransactionsRemotely
                // uses it to get the full transaction before sending.
                transaction = await transactionService.GetOffLineTransactionAsync(localTransactionRepository, id);
            }
            catch (Exception ex)
            {
                await HandleUIExceptionAsync(ex, !silent);
            }

            return transaction;
        }
        #endregion

        #region Remote transaction methods
        private void CheckRetailTransaction()
        {
            // Fills in the staff only when the transaction's terminal has none or an empty id. An
            // existing staff member is never replaced.
            if (AppData.Transaction.Terminal.Staff == null || string.IsNullOrEmpty(AppData.Transaction.Terminal.Staff.Id))
            {
                // Prefers the staff on the current terminal. When that is missing, it falls back
                // to the id stored under the StaffLoggedIn preference. If both are empty the
                // transaction is left without staff.
                if (AppData.TerminalGetCurrent(Context).Staff != null && !string.IsNullOrEmpty(AppData.TerminalGetCurrent(Context).Staff.Id))
                {
                    AppData.Transaction.Terminal.Staff = AppData.TerminalGetCurrent(Context).Staff;
                }
                else if (!string.IsNullOrEmpty(PreferenceUtils.GetString(Context, "StaffLoggedIn", "")))
                {
                    AppData.Transaction.Terminal.Staff = new Staff(PreferenceUtils.GetString(Context, "StaffLoggedIn", ""));
                }
            }
        }

        public async Task<bool> VoidTransactionWithConfirmation()
        {
            AsyncDialog dialog = new AsyncDialog(Context);
            dialog.SetMessage(Resource.String.void_transaction_confirmation);
            dialog.SetPositiveButton(Resource.String.void_transaction_continue);
            dialog.SetNegativeButton(Resource.String.void_transaction_cancel);
            // The && short-circuits, so VoidTransaction runs only when the user confirms with YES.
            return await dialog.Show() == AsyncDialog.PosDialogResult.YES && await VoidTransaction();
        }

        public async Task<bool> VoidTransaction()
        {
            if (!AppData.TerminalGetCurrent(Context).Staff.CanVoidTransaction())
            {
                ManagerPermissionDialog dialog = new ManagerPermissionDialog(Context, PermissionEntry.VoidTransaction);
                if (await dialog.Show() != AsyncDialog.PosDialogResult.YES)
                {
                    return false;
                }
            }

            PosProgressDialog progressDialog = new PosProgressDialog(Context);
            progressDialog.SetMessage(Context.Resources.GetString(Resource.String.void_transaction_dialog_message));

            try
            {
                // A transaction with no sale lines is not posted. Its unfinished copy is deleted
                // and it is cleared immediately, without showing the progress dialog.
                if (AppData.Transaction.NumberOfSaleLines == 0)
                {
                    await DeleteLocalRetailTransaction();
                    AppData.Transaction = null;
                    return true;
                }
                AppData.Transaction.VoidTransaction();
                progressDialog.Show();

                // Posts with refundMode false and exception handling off, so a failed post shows
                // no error here. A successful post has already deleted the unfinished copy itself.
                if (await PostRetailTransactionRemotelyAsync(false, false))
                {
                    AppData.Transaction = null;
                }
                else
                {
                    // When posting fails, the unfinished copy is deleted anyway and the
                    // transaction is cleared. The voided transaction is then neither posted nor
                    // kept locally.
                    await DeleteLocalRetailTransaction();
                    AppData.Transaction = null;
                }
                progressDialog.Dismiss();
            }
            catch (VoidingDueToTenderlinesExceptions)
            {
                // The transaction stays current in this case. Once the message is dismissed,
                // TenderLineActivity opens so the user can deal with the tender lines, and false
                // is returned.
                ShowDialog(Resource.String.transaction_without_tenderlines, () =>
                {
                    Intent intent = new Intent();
                    intent.SetClass(Context, typeof(TenderLineActivity));
                    Context.StartActivity(intent);
                });
                return false;
            }
            catch (Exception)
            {
                // Void must succeed, even if it is not posted
            }
            return true;
        }

        public async Task<List<SuspendedTransaction>> GetAllSuspendedTransactions(string storeId)
        {
            List<SuspendedTransaction> suspendedTransactions = null;
            // Brackets the remote call with the busy indicator. Failures are reported and return
            // null rather than an empty list.
            ShowIndicator(true);
            try
            {
                suspendedTransactions = await transactionService.GetAllSuspendedTransactionsAsync(remoteTransactionRepository, storeId);
            }
            catch (Exception ex)
            {
                await HandleUIExceptionAsync(ex);
            }

            ShowIndicator(false);

            return suspendedTransactions;
        }

        public async Task<bool> SuspendTransactionRemotelyWithDialog()
        {
            // Validation runs before the permission prompt, so an empty or missing transaction
            // never triggers a manager dialog.
            if (ValidateTransactionCanBeSuspended())
            {
                if (!AppData.TerminalGetCurrent(Context).Staff.CanSuspendTransaction())
                {
                    ManagerPermissionDialog permissionDialog = new ManagerPermissionDialog(Context, PermissionEntry.SuspendTransaction);
                    if (await permissionDialog.Show() != AsyncDialog.PosDialogResult.YES)
                    {
                        return false;
                    }
                }

                EditTextDialog dialog = new EditTextDialog(Context);
                dialog.SetMessage(Resource.String.transaction_identifer);
                dialog.SetPositiveButton(Resource.String.void_transaction_continue);
                dialog.SetNegativeButton(Resource.String.void_transaction_cancel);

                if (await dialog.Show() == AsyncDialog.PosDialogResult.YES)
                {
                    // Passes false to skip a second validation, since it already passed above. The
                    // typed identifier is forwarded as entered, including an empty string.
                    return await SuspendTransactionRemotelyAsync(dialog.EditText.Text, false);
                }
            }
            return false;
        }

        async Task<bool> SuspendTransactionRemotelyAsync(string identifier, bool validateTransactionCanBeSuspended = true)
        {
            // Validates unless the caller already did. A failed validation returns false without
            // showing a progress dialog.
            if (!validateTransactionCanBeSuspended || ValidateTransactionCanBeSuspended())
            {
                PosProgressDialog progressDialog = new PosProgressDialog(Context);
                progressDialog.SetMessage(Context.Resources.GetString(Resource.String.suspend_dialog_message));
                progressDialog.Show();

                try
                {
                    await transactionService.SuspendRetailTransactionRemotelyAsync(remoteTransactionRepository, remoteTerminalRepository, AppData.Transaction, identifier);

                    // Only after the remote suspend succeeds are the local unfinished copy deleted
                    // and the current transaction cleared. A failed suspend keeps both.
                    await DeleteLocalRetailTransaction();
                    AppData.Transaction = null;
                    return true;
                }
                catch (Exception ex)
                {
                    await HandleUIExceptionAsync(ex);
                    return false;
                }
                finally
                {
                    progressDialog.Dismiss();
                }
            }
            return false;
        }

        public async Task<bool> GetSavedRetailTransactionRemotely(string identifier)
        {
            var success = false;
            PosProgressDialog progressDialog = new PosProgressDialog(Context);
            progressDialog.SetMessage(Context.GetString(Resource.String.suspended_transaction_retrieve));
            progressDialog.Show();

            try
            {
                // Replaces the current transaction with the suspended one. On failure the
                // assignment never happens, so the previous AppData.Transaction is kept.
                AppData.Transaction = await transactionService.GetSuspendedRetailTransactionAsync(remoteTransactionRepository, identifier, AppData.TerminalGetCurrent(Context));
                success = true;
            }
            catch (Exception ex)
            {
                // A not-found result gets its own message, checked on the exception returned by
                // GetInnerException. Any other failure goes to the generic handler.
                if (GetInnerException(ex) is SuspendedTransactionNotFoundException)
                {
                    await ShowDialogAsync(Resource.String.suspended_transactions_not_found);
                }
                else
                {
                    await HandleUIExceptionAsync(ex);
                }
            }
            progressDialog.Dismiss();

            return success;
        }

        bool ValidateTransactionCanBeSuspended()
        {
            try
            {
                // The service signals problems by throwing. Each known exception becomes a
                // specific dialog and false; success is the absence of an exception.
                transactionService.ValidateTransactionCanBeSuspendedRemotely(AppData.Transaction);
            }
            catch (SuspendNullTransactionException)
            {
                ShowDialog(Resource.String.suspend_null_transaction);
                return false;
            }
            catch (SuspendWithNoSaleLinesException)
            {
                ShowDialog(Resource.String.suspend_no_saleline);
                return false;
            }
            catch (Exception ex)
            {
                HandleUIException(ex);
                return false;
            }

            return true;
        }

        public async Task EmailReceipt(string email)
        {
            // The address is defaulted only when the caller passed none. The loyalty contact's
            // email takes priority over the customer's receipt email. The result is only a prefill
            // that the user can edit.
            if (string.IsNullOrEmpty(email))
            {
                if (AppData.Transaction.LoyaltyContact != null)
                {
                    email = AppData.Transaction.LoyaltyContact.Email;
                }
                else if (AppData.Transaction.Customer != null)
                {
                    email = AppData.Transaction.Customer.ReceiptEmail;
                }
            }

            EditTextDialog dialog = new EditTextDialog(Context);
            dialog.SetTitle(Resource.String.receipt);
            dialog.SetMessage(Resource.String.enter_email_for_receipt);
            dialog.SetPositiveButton(Resource.String.void_transaction_continue);
            dialog.SetNegativeButton(Resource.String.cancel);
            dialog.EditText.Text = email;

            if (await dialog.Show() == AsyncDialog.PosDialogResult.YES)
            {
                var success = false;
                // Online, the receipt is emailed at once. Offline, the address is stored on the
                // local transaction through UpdateTransactionEmail and counted as success, so no
                // retry prompt appears.
                if (AppData.NetworkManagerGetCurrent(Context).IsConnected)
                {
                    success = await EmailReceipt(dialog.EditText.Text, AppData.Transaction);
                }
                else
                {
                    transactionService.UpdateTransactionEmail(localTransactionRepository, AppData.Transaction, dialog.EditText.Text);
                    success = true;
                }

                if (!success)
                {
                    AsyncDialog retryDialog = new AsyncDialog(Context);
                    retryDialog.SetMessage(Resource.String.retry_or_contine_without_email);
                    retryDialog.SetPositiveButton(Resource.String.retry);
                    retryDialog.SetNegativeButton(Resource.String.cont);
                    if (await retryDialog.Show() == AsyncDialog.PosDialogResult.YES)
                    {
                        // Retrying calls this method again with the typed address. The input
                        // dialog reopens prefilled, so the loop continues until sending succeeds
                        // or the user picks continue or cancel.
                        await EmailReceipt(dialog.EditText.Text);
                    }
                }
            }
        }

        /// <summary>
        /// refundMode is used only for the status check. Whether the post is a refund is decided by
        /// RefundedReceiptNo. With handleException false, failures return false silently;
        /// VoidTransaction relies on that.
        /// </summary>
        public async Task<bool> PostRetailTransactionRemotelyAsync(bool refundMode, bool handleException = true)
        {
            // Only concluded transactions are posted. Anything else shows a message and returns
            // false before any storage is touched.
            if (AppData.Transaction.GetStatus(refundMode) != TransactionStatus.Concluded)
            {
                await ShowDialogAsync(Resource.String.transaction_not_concluded);
                return false;
            }
            try
            {
                // Finding the id in the journal means the transaction was already posted. Only the
                // unfinished copy is removed and true returned, which prevents posting it twice.
                // Errors during this lookup are ignored and posting proceeds.
                if (await transactionService.LoadTransactionFromJournalAsync(localTransactionRepository, AppData.Transaction.Id) != null)
                {
                    await DeleteLocalRetailTransaction();
                    return true;
                }
            }
            catch (Exception) { }

            PosProgressDialog progressDialog = new PosProgressDialog(Context);
            progressDialog.SetMessage(Context.Resources.GetString(Resource.String.transaction_post));
            progressDialog.Show();

            try
            {
                CheckRetailTransaction();
                // A sale is posted remotely when connected. Otherwise it is wrapped in an
                // OffLineTransaction and stored locally for PostOfflineTransactionsRemotely.
                // Refunds always go through PostRefundTransactionAsync, whatever the network
                // state.
                if (string.IsNullOrEmpty(AppData.Transaction.RefundedReceiptNo))
                {
                    if (AppData.NetworkManagerGetCurrent(Context).IsConnected)
                    {
                        // The transaction returned by the server replaces the current one, so the
                        // journal entry below holds the server's version.
                        AppData.Transaction = (await transactionService.PostRetailTransactionRemotelyAsync(remoteTransactionRepository, remoteTerminalRepository, AppData.Transaction)).Transaction;
                    }
                    else
                    {
                        transactionService.PostRetailTransactionLocally(localTransactionRepository, remoteTerminalRepository, new OffLineTransaction(AppData.Transaction));
                    }
                }
                else
                {
                    AppData.Transaction = await transactionService.PostRefundTransactionAsync(localTransactionRepository, remoteTransactionRepository, remoteTerminalRepository, tenderTypeRepository, AppData.Transaction);
                }

                // Writing to the journal before deleting the unfinished copy lets the check above
                // recognise this transaction on any later call.
                await SaveTransactionToJournal(AppData.Transaction);
                await DeleteLocalRetailTransaction();
                return true;
            }
            catch (Exception ex)
            {
                if (handleException)
                {
                    await HandleUIExceptionAsync(ex);
                }
            }
            finally
            {
                progressDialog.Dismiss();
            }

            return false;
        }

        public async Task<bool> CalculateRetailTransactionRemotelyAsync()
        {
            try
            {
                CheckRetailTransaction();
                // Connected terminals take the server's calculated transaction as the new current
                // one. Offline, the transaction recalculates itself in place with Calculate(true).
                // Both paths broadcast.
                if (AppData.NetworkManagerGetCurrent(Context).IsConnected)
                {
                    AppData.Transaction = (await transactionService.CalculateRetailTransactionRemotelyAsync(remoteTransactionRepository, AppData.Transaction)).Transaction;
                }
                else
                {
                    AppData.Transaction.Calculate(true);
                }
                SendBroadcast(Consts.TRANSACTION_UPDATED);
                return true;
            }
            catch (Exception ex)
            {
                await HandleUIExceptionAsync(ex);
            }
            return false;
        }

        /// <summary>
        /// Fire-and-forget wrapper that ignores the bool result. It shows either a blocking
        /// progress dialog or only the busy indicator, and hides whichever it showed once the
        /// calculation returns.
        /// </summary>
        public async void CalculateRetailTransactionRemotely(bool showDialog = false)
        {
            PosProgressDialog progressDialog = new PosProgressDialog(Context);
            progressDialog.SetMessage(Context.Resources.GetString(Resource.String.transaction_calculate));
            if (showDialog)
            {
                progressDialog.Show();
            }
            else
            {
                ShowIndicator(true);
            }

            await CalculateRetailTransactionRemotelyAsync();

            if (showDialog)
            {
                progressDialog.Dismiss();
            }
            else
            {
                ShowIndicator(false);
            }
        }

        public async void PrintXZReport(string storeId, string terminalId, string staffId, bool isXreport)
        {
            // The resource string serves only as the progress message. isXreport decides the
            // report type sent to the service.
            string templateName = Context.Resources.GetString(Resource.String.XReport);
            if (!isXreport)
            {
                templateName = Context.Resources.GetString(Resource.String.ZReport);
            }

            PosProgressDialog progressDialog = new PosProgressDialog(Context);
            progressDialog.SetMessage(templateName);
            progressDialog.Show();

            try
            {
                // The report is produced remotely as print lines and then printed locally. A fetch
                // failure is reported with false as the handler's second argument, and nothing is
                // printed.
                List<PrintLine> report = await transactionService.PrintXZReportAsync(remoteTransactionRepository, storeId, terminalId, staffId, isXreport);
                await PrintReport(report);
            }
            catch (Exception ex)
            {
                await HandleUIExceptionAsync(ex, false);
            }
            finally
            {
                progressDialog.Dismiss();
            }
        }

        /// <summary>
        /// Print XZ Report
        /// </summary>
        /// <param name="report">Print lines to print</param>
        async Task PrintReport(List<PrintLine> report)
        {
            // Each YES retries the whole print with the same lines by recursion. It stops only on
            // success or on any answer other than YES.
            if (!await printModel.PrintXZReport(report))
            {
                AsyncDialog errorDialog = new AsyncDialog(Context);
                errorDialog.SetMessage(Resource.String.print_no_printer_found);
                errorDialog.SetPositiveButton(Resource.String.retry);
                errorDialog.SetNegativeButton(Resource.String.cancel);
                if (await errorDialog.Show() == AsyncDialog.PosDialogResult.YES)
                {
                    await PrintReport(report);
                }
            }
        }

        public async void ShiftChange(string storeId, string terminalId, string staffId, decimal amount, bool isFloatEntry, TenderTypeName tenderTypeName)
        {
            string templateName = Context.Resources.GetString(Resource.String.shift_log_entry_message);
            // isFloatEntry chooses between the shift log and banking messages. It is also
            // forwarded to the service along with the amount and tender type.
            if (!isFloatEntry)
            {
                templateName = Context.Resources.GetString(Resource.String.banking_entry);
            }

            PosProgressDialog progressDialog = new PosProgressDialog(Context);
            progressDialog.SetMessage(templateName);
            progressDialog.Show();

            try
            {
                await transactionService.ShiftChangeAsync(remoteTransactionRepository, storeId, terminalId, staffId, amount, isFloatEntry, tenderTypeName);
            }
            catch (Exception ex)
            {
                await HandleUIExceptionAsync(ex, false);
            }
            finally
            {
                progressDialog.Dismiss();
            }
        }

        public async Task<bool> EmailReceipt(string email, RetailTransaction transaction)
        {
            var success = false;
            PosProgressDialog progressDialog = new PosProgressDialog(Context);
            progressDialog.SetMessage(Context.Resources.GetString(Resource.String.email_receipt));
            progressDialog.Show();

            try
            {
                // success becomes true only when the service call completes without an exception.
                // The address is passed as the named email argument.
                await transactionService.EmailReceiptAsync(remoteTransactionRepository, transaction, email: email);
                success = true;
            }
            catch (Exception ex)
            {
                await HandleUIExceptionAsync(ex, false);
            }
            finally
            {
                progressDialog.Dismiss();
            }
            return success;
        }

        public async Task<RetailTransaction> GetTransactionByReceiptNumber(string receiptNumber)
        {
            RetailTransaction transaction = null;

            try
            {
                // The search is limited to the current terminal's store and terminal id. Receipts
                // from other terminals are not found.
                transaction = await transactionService.GetTransactionByReceiptNumberAsync(remoteTransactionRepository, AppData.TerminalGetCurrent(Context).Store.Id, AppData.TerminalGetCurrent(Context).Id, receiptNumber);
                // A null result is not an error. It shows a one-button not-found dialog, and null
                // is still returned to the caller.
                if (transaction == null)
                {
                    AsyncDialog dialog = new AsyncDialog(Context);
                    dialog.SetMessage(Resource.String.retail_transaction_not_found);
                    dialog.SetPositiveButton(Resource.String.void_transaction_continue);
                    await dialog.Show();
                }
            }
            catch (Exception ex)
            {
                await HandleUIExceptionAsync(ex);
            }

            return transaction;
        }

        public async Task<bool> CalculateRefundTransaction()
        {
            ShowIndicator(true);
            try
            {
                CheckRetailTransaction();
                // Refund calculation uses both the local and the remote repository. The result
                // replaces the current transaction, after the staff has been filled in.
                AppData.Transaction = await transactionService.CalculateRefundTransactionAsync(localTransactionRepository, remoteTransactionRepository, AppData.Transaction);
                SendBroadcast(Consts.TRANSACTION_UPDATED);
            }
            catch (Exception ex)
            {
                await HandleUIExceptionAsync(ex);
                return false;
            }
            ShowIndicator(false);
            return true;
        }


        public async Task<bool> PostOfflineTransactionsRemotely(bool silent)
        {
            // Returns false when offline before touching the semaphore, so nothing waits and
            // nothing is logged.
            if (!AppData.NetworkManagerGetCurrent(Context).IsConnected)
            {
                return false;
            }

            // Taken before the offline list is loaded. Two runs can therefore never read the same
            // unposted records and send them twice at once. It is released in the finally block
            // below.
            await postOfflineSemaphoreSlim.WaitAsync();

            var offLineTransactions = await GetOffLineTransactions(silent);

            try
            {
                if (offLineTransactions != null && offLineTransactions.Any())
                {
                    // Writes a debug log whose Stacktrace field holds the ids of unposted entries
                    // with a transaction, joined by newlines, for example "T1" and "T2" become
                    // "T1\nT2".
                    await new LogService(new LogRepository()).SaveAsync(new Log()
                    {
                        LogLevel = LogLevel.Debug,
                        Message = $"Sending offline transactions, silent: {silent}",
                        Stacktrace = offLineTransactions.Where(x => !x.Posted && x.RetailTransaction != null).Select(x => x.RetailTransaction.Id).Aggregate((x, y) => x + Environment.NewLine + y)
                    });

                    foreach (var offLineTransaction in offLineTransactions)
                    {
                        // Reloads each record by id to get the full transaction for sending.
                        // Entries already marked Posted, or not found, are skipped.
                        var entireTransaction = await GetOffLineTransaction(offLineTransaction.RetailTransaction.Id, silent);
                        if (entireTransaction != null && !entireTransaction.Posted)
                        {
                            try
                            {
                                //The entire transaction is loaded
                                await transactionService.PostOffLineRetailTransactionRemotelyAsync(localTransactionRepository, remoteTransactionRepository, tenderTypeRepository, entireTransaction);
                            }
                            catch (Exception ex)
                            {
                                // A failure on one transaction is reported and the loop goes on
                                // with the next. The method still returns true when individual
                                // posts failed.
                                await HandleUIExceptionAsync(ex, !silent);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                await HandleUIExceptionAsync(ex, !silent);
                return false;
            }
            finally
            {
                postOfflineSemaphoreSlim.Release();
            }

            return true;
        }
        #endregion

        #region Tender methods
        public async Task<TenderType> GetTenderTypeByNameAsync(TenderTypeName name, string storeId)
        {
            TenderType tenderType = null;
            try
            {
                // Returns null when the lookup fails, after the error has been handled.
                tenderType = await tenderTypeService.GetTenderTypeByNameAsync(name, storeId);
            }
            catch (Exception ex)
            {
                await HandleUIExceptionAsync(ex);
            }
            return tenderType;
        }

        /// <summary>
        /// Sets only amount and tender type, unlike the currency, point and full card methods,
        /// which also stamp time, store, terminal and staff. Returns false on any failure,
        /// including a missing tender type.
        /// </summary>
        public bool AddCashTender(PayableTransaction transaction, Money amount)
        {
            bool result = true;
            try
            {
                TenderType tender = tenderTypeService.GetTenderTypeByName(TenderTypeName.Cash, AppData.TerminalGetCurrent(Context).Store.Id);
                Payment payment = new Payment();
                payment.Amount = amount;
                payment.TenderType = tender;
                transaction.AddTenderLine(payment);
            }
            catch (Exception ex)
            {
                HandleUIException(ex);
                result = false;
            }

            return result;
        }

        public bool AddCurrencyTender(PayableTransaction transaction, decimal amount, Currency currency, CurrencyExchRate currencyExchRate)
        {
            bool result = true;
            try
            {
                // The tender type is found by the currency's id rather than by name. The decimal
                // amount is wrapped in Money in that currency.
                TenderType tender = tenderTypeService.GetTenderTypeByCurrencyCode(currency.Id, AppData.TerminalGetCurrent(Context).Store.Id);
                Payment payment = new Payment();
                payment.Amount = new Money(amount, currency);
                payment.TenderType = tender;
                // Timestamps use UTC. Store, terminal and staff come from the current terminal at
                // the moment the tender is added.
                payment.DateTime = DateTime.UtcNow;
                payment.StoreId = AppData.TerminalGetCurrent(Context).Store.Id;
                payment.TerminalId = AppData.TerminalGetCurrent(Context).Id;
                payment.StaffId = AppData.TerminalGetCurrent(Context).Staff.Id;
                payment.CurrencyExchRate = currencyExchRate;
                // Added through AddCurrencyTenderLine rather than AddTenderLine, together with the
                // exchange rate given by the caller.
                transaction.AddCurrencyTenderLine(payment);
            }
            catch (Exception ex)
            {
                HandleUIException(ex);
                result = false;
            }

            return result;
        }

        public bool AddPointTender(PayableTransaction transaction, Money amount, CurrencyExchRate currencyExchRate)
        {
            bool result = true;
            try
            {
                TenderType tender = tenderTypeService.GetTenderTypeByName(TenderTypeName.Point, AppData.TerminalGetCurrent(Context).Store.Id);
                Payment payment = new Payment();
                payment.Amount = amount;
                payment.TenderType = tender;
                payment.DateTime = DateTime.UtcNow;
                payment.StoreId = AppData.TerminalGetCurrent(Context).Store.Id;
                payment.TerminalId = AppData.TerminalGetCurrent(Context).Id;
                payment.StaffId = AppData.TerminalGetCurrent(Context).Staff.Id;
                payment.CurrencyExchRate = currencyExchRate;
                // Point tenders have their own add method. They carry the supplied exchange rate
                // like currency tenders.
                transaction.AddPointTenderLine(payment);
            }
            catch (Exception ex)
            {
                HandleUIException(ex);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Records a card payment together with the EFT terminal's response fields and both printed
        /// receipts. It returns false if any step throws.
        /// </summary>
        public bool AddCardTender(Money amount, PayableTransaction transaction, string authCode, string cardNumber, string cardType, string eftMessage, string eftTransactionId, VerificationMethod eftVerificationMethod, AuthorizationStatus authorizationStatus, PaymentTransactionType paymentTransactionType, List<string> customerReceipt, List<string> merchantReceipt)
        {
            bool result = true;
            try
            {
                TenderType tender = tenderTypeService.GetTenderTypeByName(TenderTypeName.Card, AppData.TerminalGetCurrent(Context).Store.Id);
                Payment payment = new Payment();
                payment.Amount = amount;
                payment.TenderType = tender;
                payment.DateTime = DateTime.UtcNow;
                payment.StoreId = AppData.TerminalGetCurrent(Context).Store.Id;
                payment.TerminalId = AppData.TerminalGetCurrent(Context).Id;
                payment.StaffId = AppData.TerminalGetCurrent(Context).Staff.Id;
                payment.AuthenticationCode = authCode;
                payment.CardNumber = cardNumber;
                payment.CardType = cardType;
                payment.EFTMessage = eftMessage;
                payment.EFTTransactionId = eftTransactionId;
                payment.VerificationMethod = eftVerificationMethod;
                payment.AuthorizationStatus = authorizationStatus;
                payment.TransactionType = paymentTransactionType;
                payment.ReceiptInfo = new List<ReceiptInfo>();
                string customer = string.Empty;
                string merchant = string.Empty;
                if (customerReceipt != null)
                {
                    // Every line is followed by a newline. For example, ["A", "B"] becomes "A" +
                    // NewLine + "B" + NewLine, and a null list leaves an empty string.
                    foreach (string line in customerReceipt)
                    {
                        customer += line + Environment.NewLine;
                    }
                }
                if (merchantReceipt != null)
                {
                    foreach (string line in merchantReceipt)
                    {
                        merchant += line + Environment.NewLine;
                    }
                }
                // Both receipt entries are always added, even when their text is empty, under the
                // fixed keys CustomerReceiptInfo and MerchantReceiptInfo.
                payment.ReceiptInfo.Add(new ReceiptInfo("CustomerReceiptInfo", customer));
                payment.ReceiptInfo.Add(new ReceiptInfo("MerchantReceiptInfo", merchant));
                transaction.AddTenderLine(payment);
            }
            catch (Exception ex)
            {
                HandleUIException(ex);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Short card overload for callers without EFT data. It fills only amount and tender type,
        /// like the cash tender.
        /// </summary>
        public bool AddCardTender(PayableTransaction transaction, Money amount)
        {
            bool result = true;
            try
            {
                TenderType tender = tenderTypeService.GetTenderTypeByName(TenderTypeName.Card, AppData.TerminalGetCurrent(Context).Store.Id);
                Payment payment = new Payment();
                payment.Amount = amount;
                payment.TenderType = tender;
                transaction.AddTenderLine(payment);
            }
            catch (Exception ex)
            {
                HandleUIException(ex);
                result = false;
            }

            return result;
        }

        public Payment CashBack(PayableTransaction transaction)
        {
            // No try block, so exceptions from the transaction reach the caller. The change
            // payment is both added as a tender line and returned to the caller.
            Payment cashPayment = transaction.GetChangeBackPayment();
            transaction.AddTenderLine(cashPayment);
            return cashPayment;
        }

        public TenderType GetTenderTypeByName(TenderTypeName name)
        {
            try
            {
                return tenderTypeService.GetTenderTypeByName(name, AppData.TerminalGetCurrent(Context).Store.Id);
            }
            catch (Exception ex)
            {
                // Returns an UnknownTenderType with an empty id instead of null, so callers can
                // use the result without a null check.
                HandleUIException(ex, false);
                return new UnknownTenderType("");
            }
        }

        public TenderType GetTenderTypeById(string tenderId)
        {
            try
            {
                return tenderTypeService.GetTenderById(tenderId, AppData.TerminalGetCurrent(Context).Store.Id);
            }
            catch (Exception ex)
            {
                HandleUIException(ex, false);
                // The fallback UnknownTenderType keeps the requested id, so the caller can still
                // tell which tender failed to resolve.
                return new UnknownTenderType(tenderId);
            }
        }
        #endregion
    }
}
