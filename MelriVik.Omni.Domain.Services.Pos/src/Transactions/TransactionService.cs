/*
 * Coordinates point-of-sale retail transactions: building them in memory, calculating, suspending,
 * posting and refunding them through remote repositories, and keeping unfinished, offline and
 * journal copies in the local repository given to the constructor. Every post or suspend path
 * first asks the terminal service for a receipt number and stamps it on the transaction. It then
 * hands the transaction to a repository. When the ReceiptIdIsGeneratedOnPos setting is on, it then
 * advances the PreviousReceiptID setting, the only state shared across calls besides the local
 * repository. Offline sales are stored locally and later pushed by
 * PostOffLineRetailTransactionRemotely.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MelriVik.Omni.Domain.DataModel.Pos.Items;
using MelriVik.Omni.Domain.DataModel.Pos.Payments;
using MelriVik.Omni.Domain.DataModel.Pos.TenderTypes;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions.Calculators;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions.Calculators.Price;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions.Exceptions;
using MelriVik.Omni.Domain.DataModel.Base;
using MelriVik.Omni.Domain.DataModel.Base.Printer;
using MelriVik.Omni.Domain.DataModel.Base.Replication;
using MelriVik.Omni.Domain.DataModel.Loyalty.Members;
using MelriVik.Omni.Domain.Services.Loyalty.Members;
using MelriVik.Omni.Domain.Services.Pos.TenderTypes;
using MelriVik.Omni.Domain.Services.Pos.Transactions.Calculators;
using MelriVik.Omni.Domain.DataModel.Base.Setup;
using MelriVik.Omni.Domain.Services.Pos.Terminals;
using Plugin.Settings;
using MelriVik.Omni.Domain.DataModel.Pos.Replication;

namespace MelriVik.Omni.Domain.Services.Pos.Transactions
{
    /// <summary>
    /// Holds no state besides the local repository; remote repositories are passed into each call,
    /// so one instance can work against whichever remote back end the caller supplies.
    /// </summary>
    public class TransactionService
    {
        /// <summary>
        /// Settings key for the latest receipt id; GenerateReceiptID reads it as the starting point
        /// for the next number, and UpdateReceiptId writes it after a sale is posted, suspended or
        /// stored offline.
        /// </summary>
        public const string PreviousReceiptIDKey = "PreviousReceiptID";
        /// <summary>
        /// Settings key for a boolean switch that reads as false when absent; while it is false,
        /// the PreviousReceiptID value is never advanced by this class.
        /// </summary>
        public const string ReceiptIdIsGeneratedOnPos = "ReceiptIdIsGeneratedOnPos";
        /// <summary>
        /// Shared by the price and tax calculators created here and handed to remote calls that
        /// take a local repository alongside the transaction.
        /// </summary>
        private ILocalTransactionRepository localTransactionRepository;

        public TransactionService(ILocalTransactionRepository localTransactionRepository)
        {
            this.localTransactionRepository = localTransactionRepository;
        }

        #region create and modify retail transaction in the app

        public RetailTransaction CreateRetailTransaction(Terminal terminal, IRemoteTerminalRepository remoteTerminalRepository, TransactionCalculator transactionCalculator)
        {
            // Each new transaction gets its own price and VAT calculators bound to the local
            // repository, and the given TransactionCalculator is set before the receipt number is
            // requested.
            var transaction = new RetailTransaction(terminal, new DefaultPriceCalculator(localTransactionRepository), new VATTaxCalculator(localTransactionRepository))
            {
                TransactionCalculator = transactionCalculator
            };
            // If the terminal service is unreachable the receipt number stays empty; posting or
            // suspending later calls GenerateReceiptID again and fills it then.
            GenerateReceiptID(transaction, remoteTerminalRepository);
            return transaction;
        }

        public RetailTransaction AddCustomerToRetailTransaction(RetailTransaction transaction, DataModel.Base.Retail.Customer customer)
        {
            // The transaction is changed in place and the same instance is returned, as in the
            // other Add methods here.
            transaction.AddCustomer(customer, true);
            return transaction;
        }

        /// <summary>
        /// Adds an item to the transaction, either as a new sales line, or increment existing.
        /// </summary>
        public RetailTransaction AddItemToRetailTransaction(RetailTransaction transaction, RetailItem item, decimal quantity, int originalTransactionLineNo = 0, bool isFromRecommendation = false, SaleLine saleLine = null)
        {
            // Whether the item becomes a new line or increases an existing one is decided inside
            // AddSaleLine; the optional arguments are passed through as given, with 0 and null as
            // defaults.
            transaction.AddSaleLine(item, quantity, originalTransactionLineNo, isFromRecommendation, saleLine);
            return transaction;
        }

        public RetailTransaction AddIncomeExpenseToRetailTransaction(RetailTransaction transaction, string accountNumber, decimal amount, string tenderLineReference)
        {
            // The account number, amount and tenderLineReference are forwarded unchanged; no
            // validation happens at this level.
            transaction.AddIncomeExpenseLine(accountNumber, amount, tenderLineReference);
            return transaction;
        }

        /// <summary>
        /// Create a payment, do not add it to the transaction, used to check if it can be added.
        /// </summary>
        public bool ValidateCardTenderCanBeAddedToTransaction(TenderTypeService tenderTypeService, RetailTransaction transaction, DataModel.Base.Retail.Money amount, string storeId)
        {
            // The payment is built only for the check and is never attached to the transaction.
            var payment = new Payment();
            payment.Amount = amount;
            payment.TenderType = tenderTypeService.GetTenderTypeByName(TenderTypeName.Card, storeId);
            // The method has no false path: it returns true whenever this call returns, so a
            // caller learns of a rejection only through an exception raised here.
            transaction.CheckIfPaymentCanBeAdded(payment);
            return true;
        }

        #endregion

        #region Suspend
        /// <summary>
        /// Throws SuspendNullTransactionException if transaction is null
        /// </summary>
        /// <exception cref="SuspendNullTransactionException">Thrown when the transaction is null</exception>
        public void ValidateTransactionCanBeSuspendedRemotely(RetailTransaction transaction)
        {
            // Null is rejected with its own exception type before the transaction's own checks
            // run.
            if (transaction == null)
            {
                throw new SuspendNullTransactionException();
            }

            // Any return value is ignored, so only an exception from this call stops a caller from
            // suspending.
            transaction.CanTransactionBeSuspendedRemotely();
        }

        public void SuspendRetailTransactionRemotely(IRemoteTransactionRepository transactionRepository, IRemoteTerminalRepository terminalRepository, RetailTransaction transaction, string identifier)
        {
            // The receipt number is assigned before suspending so the stored transaction carries
            // it; an existing number is kept.
            GenerateReceiptID(transaction, terminalRepository);

            transactionRepository.SuspendRetailTransaction(transaction, identifier);

            // Runs only after SuspendRetailTransaction returns, so a failed suspend never advances
            // the stored receipt id; an empty receipt number, left when the terminal service was
            // unavailable, is skipped too.
            if (CrossSettings.Current.GetValueOrDefault(ReceiptIdIsGeneratedOnPos, false) &&
                !string.IsNullOrEmpty(transaction.ReceiptNumber))
            {
                UpdateReceiptId(transaction.ReceiptNumber, transaction.Terminal.Id);
            }
        }

        #endregion

        #region get transactions
        public List<SuspendedTransaction> GetAllSuspendedTransactions(IRemoteTransactionRepository iRepository, string storeId)
        {
            // Sorted newest first by Date before being returned as a list.
            return iRepository.GetAllSuspendedTransactions(storeId).OrderByDescending(x => x.Date).ToList();
        }

        public RetailTransaction GetSuspendedRetailTransaction(IRemoteTransactionRepository iRepository, string identifier, Terminal terminal)
        {
            var retailTransaction = iRepository.GetSuspendedRetailTransaction(identifier, localTransactionRepository);
            // The current terminal is attached before recalculation, and the recalculated
            // transaction from the result, not the loaded object, is what the caller receives.
            retailTransaction.Terminal = terminal;
            retailTransaction = CalculateRetailTransactionRemotely(iRepository, retailTransaction).Transaction;
            return retailTransaction;
        }
        #endregion

        #region price check
        public decimal PriceCheck(string storeId, string itemId, string variantId, string uomId, string customerDiscountGroup, string loyaltySchemeCode)
        {
            // Answered from the local repository only; no remote call is made, so it works while
            // the remote side is unreachable if local data exists.
            return localTransactionRepository.GetItemPrice(storeId, itemId, variantId, uomId, customerDiscountGroup, loyaltySchemeCode);

        }
        #endregion


        #region posting and calculating

        public RetailTransactionActionResult CalculateRetailTransactionRemotely(IRemoteTransactionRepository iRepository, RetailTransaction transaction)
        {
            // The local repository is passed along with the transaction; callers that need only
            // the transaction read the result's Transaction property.
            return iRepository.RetailTransactionCalc(transaction, localTransactionRepository);
        }

        /// <summary>
        /// Generates or returns receipt-id for transaction.
        /// </summary>
        /// <returns>ReceiptNumber if one is generated, otherwise an empty string</returns>
        private string GenerateReceiptID(RetailTransaction transaction, IRemoteTerminalRepository terminalRepository)
        {
            // A transaction that already has a receipt number keeps it, so repeated calls on the
            // same transaction never replace it; the empty return here does not signal failure.
            if (!string.IsNullOrEmpty(transaction.ReceiptNumber))
            {
                return string.Empty;
            }

            var newReceiptID = string.Empty;

            // The last stored receipt id and the terminal id are the inputs the terminal service
            // uses to produce the next receipt id.
            var service = new TerminalService();
            var previousReceiptID = CrossSettings.Current.GetValueOrDefault(PreviousReceiptIDKey, string.Empty);
            try
            {
                newReceiptID = service.GetNextReceiptID(terminalRepository, previousReceiptID, transaction.Terminal.Id);
                // An empty reply leaves ReceiptNumber unset, so a later call tries again.
                if (newReceiptID != String.Empty)
                {
                    transaction.ReceiptNumber = newReceiptID;
                }
            }
            catch (DordaViaException lex)
            {
                // Only the communication-unavailable status is swallowed, letting a sale continue
                // without a receipt number while offline; any other DordaViaException, and every
                // other exception type, reaches the caller.
                if (lex.StatusCode != StatusCode.SRV_Communication_Unavailable)
                {
                    throw;
                }
            }

            return newReceiptID;
        }

        /// <summary>
        /// Moves the stored receipt id forward to receiptId only when it belongs to this terminal
        /// and its numeric part is not lower than the stored one.
        /// </summary>
        private void UpdateReceiptId(string receiptId, string terminalId)
        {
            // An empty receipt id leaves the setting as it is.
            if (string.IsNullOrEmpty(receiptId))
            {
                return;
            }

            var currentValue = CrossSettings.Current.GetValueOrDefault(PreviousReceiptIDKey, string.Empty);
            // The first receipt id ever recorded is stored without the terminal or number checks
            // below.
            if (string.IsNullOrEmpty(currentValue))
            {
                CrossSettings.Current.AddOrUpdateValue(PreviousReceiptIDKey, receiptId);
                return;
            }

            // The first ten characters are treated as a prefix that must end with this terminal's
            // id; receipts issued by another terminal never move the stored value. Shorter than
            // ten characters throws ArgumentOutOfRangeException.
            if (DataModel.Pos.Utils.Utils.Right(receiptId.Substring(0, 10), terminalId.Length) != terminalId)
            {
                return;
            }

            // The stored value must also be at least ten characters, or Substring(10) throws. The
            // remainder after the prefix loses its leading zeros and is parsed; an all-zero or
            // non-numeric remainder counts as 0. Example: stored remainder 000120 gives 120, new
            // remainder 000123 gives 123.
            if (!Int64.TryParse(currentValue.Substring(10).TrimStart(new Char[] { '0' }), out long previousID))
            {
                previousID = 0;
            }
            if (!Int64.TryParse(receiptId.Substring(10).TrimStart(new Char[] { '0' }), out long newID))
            {
                newID = 0;
            }
            // With 123 against 120 the new id is stored; an equal number also overwrites, while a
            // lower one, such as 119 after 120, leaves the setting unchanged, so it never moves
            // backwards.
            if (newID >= previousID)
            {
                CrossSettings.Current.AddOrUpdateValue(PreviousReceiptIDKey, receiptId);
            }
        }

        public RetailTransactionActionResult PostRetailTransactionRemotely(IRemoteTransactionRepository repository, IRemoteTerminalRepository terminalRepository, RetailTransaction transaction)
        {
            // Receipt number first, then the end time, both set before the post so the posted
            // transaction carries them.
            GenerateReceiptID(transaction, terminalRepository);
            transaction.EndDateTime = DateTime.Now;

            // If the post throws, the receipt id setting is left untouched and the exception
            // reaches the caller.
            RetailTransactionActionResult postResult = repository.PostRetailTransaction(transaction, localTransactionRepository);

            if (CrossSettings.Current.GetValueOrDefault(ReceiptIdIsGeneratedOnPos, false) &&
                !string.IsNullOrEmpty(transaction.ReceiptNumber))
            {
                // The terminal id is read from the transaction inside the post result rather than
                // from the one that was sent.
                UpdateReceiptId(transaction.ReceiptNumber, postResult.Transaction.Terminal.Id);
            }

            return postResult;
        }


        #endregion

        #region print and email

        public string PrintReceipt(IRemoteTransactionRepository remoteRepository, string storeId, string terminalId, string transactionNumber,
            bool printCustomerPaymentReceiptCopy, bool printMerchantPaymentReceiptCopy)
        {
            // Forwards every argument to the remote repository and returns its string unchanged.
            return remoteRepository.PrintReceipt(storeId, terminalId, transactionNumber, printCustomerPaymentReceiptCopy, printMerchantPaymentReceiptCopy);
        }

        public List<List<PrintLine>> PrintBuffer(IRemoteTransactionRepository remoteRepository, string storeId, string terminalId, string transactionNumber)
        {
            // Returns the nested print-line lists exactly as the remote repository produces them.
            return remoteRepository.PrintBuffer(storeId, terminalId, transactionNumber);
        }

        public List<PrintLine> PrintXZReport(IRemoteTransactionRepository remoteRepository, string storeId, string terminalId, string staffId, bool isXreport)
        {
            // The isXreport flag and staff id are forwarded unchanged to the remote repository.
            return remoteRepository.PrintXZReport(storeId, terminalId, staffId, isXreport);
        }

        public Boolean ShiftCanges(IRemoteTransactionRepository remoteRepository, string storeId, string terminalId, string staffId,
            decimal amount, bool isFloatEntry, TenderTypeName tendertype)
        {
            // Thin wrapper over the remote ShiftChange call; ShiftChangeAsync is its
            // background-task form.
            return remoteRepository.ShiftChange(storeId, terminalId, staffId, amount, isFloatEntry, tendertype);
        }

        /// <summary>
        /// Sends the email to Central and returns DordaVia response
        /// or
        /// throws LSOmniserviceExceptions if email failed to send
        /// </summary>
        public bool EmailReceipt(IRemoteTransactionRepository iRepository, RetailTransaction retailTransaction, string email)
        {
            // Store id, terminal id and transaction number are all read from the transaction, so
            // its Terminal and Terminal.Store must be set.
            return iRepository.EmailReceipt(retailTransaction.Terminal.Store.Id,
                                            retailTransaction.Terminal.Id,
                                            retailTransaction.TransactionNumber,
                                            email);
        }

        public string PrintTenderReceipt(IRemoteTransactionRepository remoteRepository, PaymentLine tenderLine, bool printAsCopy,
                                                bool printCustomerPaymentReceiptCopy, bool printMerchantPaymentReceiptCopy)
        {
            // Forwards the payment line and the three copy flags unchanged.
            return remoteRepository.PrintTenderReceipt(tenderLine, printAsCopy, printCustomerPaymentReceiptCopy, printMerchantPaymentReceiptCopy);
        }


        public void PrintSettlement(IRemoteTransactionRepository remoteRepository, string storeId, string terminalId, string staffId, Dictionary<string, string> receiptInfo)
        {
            // receiptInfo is forwarded as given and nothing is returned.
            remoteRepository.PrintSettlement(storeId, terminalId, staffId, receiptInfo);
        }



        #endregion

        #region get latest transactions

        public List<TransactionJournalEntry> GetLatestTransactions(IRemoteTransactionRepository remoteRepo, string storeId, string terminalId, int numberOfTransactionsToGet, bool getMobileTransactions, bool getStationaryTransactions, string specificReceiptNumberToGet = "")
        {
            // The default empty specificReceiptNumberToGet is forwarded unchanged, like every
            // other argument.
            return remoteRepo.GetLatestTransactions(storeId, terminalId, numberOfTransactionsToGet, getMobileTransactions, getStationaryTransactions, specificReceiptNumberToGet);
        }

        public JournalTransaction GetJournalTransaction(IRemoteTransactionRepository remoteRepo, string storeId, string terminalId, string transactionNumber)
        {
            return remoteRepo.GetJournalTransaction(storeId, terminalId, transactionNumber);
        }


        #endregion

        #region async method wrappers

        public async Task<JournalTransaction> GetJournalTransactionAsync(IRemoteTransactionRepository remoteRepo, string storeId, string terminalId, string transactionNumber)
        {
            // The wrappers below run the synchronous method on the thread pool; an exception
            // thrown there surfaces when the returned task is awaited.
            return await Task.Run(() => GetJournalTransaction(remoteRepo, storeId, terminalId, transactionNumber));
        }

        public async Task<List<TransactionJournalEntry>> GetLatestTransactionsAsync(IRemoteTransactionRepository remoteRepo, string storeId, string terminalId, int numberOfTransactionsToGet, bool getMobileTransactions, bool getStationaryTransactions, string specificReceiptNumberToGet = "")
        {
            return await Task.Run(() => GetLatestTransactions(remoteRepo, storeId, terminalId, numberOfTransactionsToGet, getMobileTransactions, getStationaryTransactions, specificReceiptNumberToGet));
        }

        public async Task PrintSettlementAsync(IRemoteTransactionRepository remoteRepository, string storeId, string terminalId, string staffId, Dictionary<string, string> receiptInfo)
        {
            await Task.Run(() => PrintSettlement(remoteRepository, storeId, terminalId, staffId, receiptInfo));
        }

        public async Task<List<List<PrintLine>>> PrintBufferAsync(IRemoteTransactionRepository remoteRepository, string storeId, string terminalId, string transactionNumber)
        {
            return await Task.Run(() => PrintBuffer(remoteRepository, storeId, terminalId, transactionNumber));
        }

        public async Task<List<PrintLine>> PrintXZReportAsync(IRemoteTransactionRepository remoteRepository, string storeId, string terminalId, string staffId, bool isXreport)
        {
            return await Task.Run(() => PrintXZReport(remoteRepository, storeId, terminalId, staffId, isXreport));
        }

        private RetailTransaction GetTransactionByReceiptNumber(IRemoteTransactionRepository remoteRepository, string storeId, string terminalId, string receiptNumber)
        {
            // Private; callers reach it through GetTransactionByReceiptNumberAsync.
            return remoteRepository.GetTransactionByReceiptNumber(storeId, terminalId, receiptNumber);
        }

        public async Task<RetailTransaction> GetTransactionByReceiptNumberAsync(IRemoteTransactionRepository remoteRepository, string storeId, string terminalId, string receiptNumber)
        {
            return await Task.Run(() => GetTransactionByReceiptNumber(remoteRepository, storeId, terminalId, receiptNumber));
        }

        private RetailTransaction CalculateRefundTransaction(ILocalTransactionRepository localTransactionRepository, IRemoteTransactionRepository remoteRepository, RetailTransaction retailTransaction)
        {
            // Uses the repository passed in, not the constructor's field, and returns only the
            // recalculated transaction from the result.
            return remoteRepository.CalculateRefundTransaction(retailTransaction, localTransactionRepository).Transaction;
        }

        public async Task<RetailTransaction> CalculateRefundTransactionAsync(ILocalTransactionRepository localTransactionRepository, IRemoteTransactionRepository remoteRepository, RetailTransaction retailTransaction)
        {
            return await Task.Run(() => CalculateRefundTransaction(localTransactionRepository, remoteRepository, retailTransaction));
        }

        private RetailTransaction PostRefundTransaction(ILocalTransactionRepository localTransactionRepository, IRemoteTransactionRepository remoteRepository, IRemoteTerminalRepository terminalRepository, ITenderTypeRepository tenderTypeRepository, RetailTransaction retailTransaction)
        {
            // Same order as a normal post: receipt number, end time, post, then receipt id
            // bookkeeping only after the post returns.
            GenerateReceiptID(retailTransaction, terminalRepository);
            retailTransaction.EndDateTime = DateTime.Now;
            // The transaction returned by TransactionPostPreCalc, not the one sent, becomes the
            // method's result.
            var result = remoteRepository.TransactionPostPreCalc(retailTransaction, localTransactionRepository, tenderTypeRepository).Transaction;
            if (CrossSettings.Current.GetValueOrDefault(ReceiptIdIsGeneratedOnPos, false) &&
                !string.IsNullOrEmpty(retailTransaction.ReceiptNumber))
            {
                // The terminal id is taken from the posted result.
                UpdateReceiptId(retailTransaction.ReceiptNumber, result.Terminal.Id);
            }
            return result;
        }

        public async Task<RetailTransaction> PostRefundTransactionAsync(ILocalTransactionRepository localTransactionRepository, IRemoteTransactionRepository remoteRepository, IRemoteTerminalRepository terminalRepository, ITenderTypeRepository tenderTypeRepository, RetailTransaction retailTransaction)
        {
            return await Task.Run(() => PostRefundTransaction(localTransactionRepository, remoteRepository, terminalRepository, tenderTypeRepository, retailTransaction));
        }

        public async Task<RetailTransaction> GetSuspendedRetailTransactionAsync(IRemoteTransactionRepository iRepository, string identifier, Terminal terminal)
        {
            return await Task.Run(() => GetSuspendedRetailTransaction(iRepository, identifier, terminal));
        }

        public async Task<List<SuspendedTransaction>> GetAllSuspendedTransactionsAsync(IRemoteTransactionRepository iRepository, string storeId)
        {
            return await Task.Run(() => GetAllSuspendedTransactions(iRepository, storeId));
        }

        public async Task SuspendRetailTransactionRemotelyAsync(IRemoteTransactionRepository transactionRepository, IRemoteTerminalRepository terminalRepository, RetailTransaction transaction, string identifier)
        {
            await Task.Run(() => SuspendRetailTransactionRemotely(transactionRepository, terminalRepository, transaction, identifier));
        }

        public async Task<RetailTransactionActionResult> PostRetailTransactionRemotelyAsync(IRemoteTransactionRepository repository, IRemoteTerminalRepository terminalRepository, RetailTransaction transaction)
        {
            return await Task.Run(() => PostRetailTransactionRemotely(repository, terminalRepository, transaction));
        }

        public async Task<RetailTransactionActionResult> CalculateRetailTransactionRemotelyAsync(IRemoteTransactionRepository iRepository, RetailTransaction transaction)
        {
            return await Task.Run(() => CalculateRetailTransactionRemotely(iRepository, transaction));
        }

        public async Task PostRetailTransactionLocallyAsync(ILocalTransactionRepository repository, IRemoteTerminalRepository terminalRepository, OffLineTransaction transaction)
        {
            // Stores the offline sale on a background task; see PostRetailTransactionLocally.
            await Task.Run(() => PostRetailTransactionLocally(repository, terminalRepository, transaction));
        }

        public async Task<bool> ShiftChangeAsync(IRemoteTransactionRepository remoteRepository, string storeId, string terminalId, string staffId,
            decimal amount, bool isFloatEntry, TenderTypeName tendertype)
        {
            return await Task.Run(() => ShiftCanges(remoteRepository, storeId, terminalId, staffId, amount, isFloatEntry, tendertype));
        }

        public async Task<bool> EmailReceiptAsync(IRemoteTransactionRepository iRepository, RetailTransaction retailTransaction, string email)
        {
            return await Task.Run(() => EmailReceipt(iRepository, retailTransaction, email));
        }

        public async Task<string> PrintTenderReceiptAsync(IRemoteTransactionRepository remoteRepository, PaymentLine tenderLine, bool printAsCopy,
                                               bool printCustomerPaymentReceiptCopy, bool printMerchantPaymentReceiptCopy)
        {
            return await Task.Run(() => PrintTenderReceipt(remoteRepository, tenderLine, printAsCopy, printCustomerPaymentReceiptCopy, printMerchantPaymentReceiptCopy));
        }

        public async Task<string> PrintReceiptAsync(IRemoteTransactionRepository remoteRepository, string storeId, string terminalId, string transactionNumber,
                                              bool printCustomerPaymentReceiptCopy, bool printMerchantPaymentReceiptCopy)
        {
            return await Task.Run(() => PrintReceipt(remoteRepository, storeId, terminalId, transactionNumber, printCustomerPaymentReceiptCopy, printMerchantPaymentReceiptCopy));
        }

        public void SaveUnfinishedTransaction(RetailTransaction transaction)
        {
            // Stores the in-progress sale locally so GetUnfinishedTransaction can restore it.
            localTransactionRepository.SaveUnfinishedTransaction(transaction);
        }

        public async Task SaveUnfinishedTransactionAsync(RetailTransaction transaction)
        {
            // Completes when the local save finishes; exceptions surface on await.
            await Task.Run(() => SaveUnfinishedTransaction(transaction));
        }

        public void DeleteUnfinishedTransaction(string id, ILocalServiceContext context = null)
        {
            // The optional context is forwarded as given, null included.
            localTransactionRepository.DeleteUnfinishedTransaction(id, context);
        }

        public async Task DeleteUnfinishedTransactionAsync(string id, ILocalServiceContext context = null)
        {
            // Uses Task.Factory.StartNew instead of Task.Run; the returned task completes when the
            // delete does.
            await Task.Factory.StartNew(() => DeleteUnfinishedTransaction(id, context));
        }

        public RetailTransaction GetUnfinishedTransaction(ILocalServiceContext context = null)
        {
            // Returns null when no unfinished sale is stored, and the steps below are then
            // skipped.
            var transaction = localTransactionRepository.GetFirstUnfinishedTransaction(context);
            if (transaction != null)
            {
                // The flag is set on every restored transaction, whatever payment lines it holds.
                transaction.CouldHaveLostPaymentData = true;
                // Currencies, terminal, items and tender types are recovered as for the other
                // stored sales.
                localTransactionRepository.RecoverRetailTransaction(transaction);
                // Fresh calculators bound to the local repository are attached after recovery, and
                // every sale line is pointed at the transaction's price calculator, so lines and
                // transaction share one instance.
                transaction.TaxCalculator = new VATTaxCalculator(localTransactionRepository);
                transaction.PriceCalculator = new DefaultPriceCalculator(localTransactionRepository);
                foreach (var line in transaction.SaleLines)
                {
                    line.PriceCalculator = transaction.PriceCalculator;
                }

                // Ascending by LineNumber: lines numbered 3, 1, 2 come back as 1, 2, 3.
                transaction.SaleLines.Sort((line1, line2) => line1.LineNumber - line2.LineNumber);
            }

            return transaction;
        }

        public async Task<RetailTransaction> GetUnfinishedTransactionAsync(ILocalServiceContext context = null)
        {
            // Background-task form of GetUnfinishedTransaction; the result may be null.
            return await Task.Run(() => GetUnfinishedTransaction(context));
        }

        public OffLineTransaction GetFirstOffLineTransaction(ILocalTransactionRepository repository, bool recursive, ILocalServiceContext context = null)
        {
            // The recursive flag and context are forwarded unchanged to the given repository.
            return repository.GetFirstOffLineTransaction(recursive, context);
        }

        public List<OffLineTransaction> GetOffLineTransactions(ILocalTransactionRepository repository, bool recursive, ILocalServiceContext context = null)
        {
            return repository.GetOffLineTransactions(recursive, context);
        }

        public OffLineTransaction GetOffLineTransaction(ILocalTransactionRepository repository, string id, ILocalServiceContext context = null)
        {
            return repository.GetOffLineTransaction(id, context);
        }

        public void PostOffLineRetailTransactionRemotely(ILocalTransactionRepository localRepository, IRemoteTransactionRepository remoteRepository, ITenderTypeRepository tenderTypeRepository, OffLineTransaction offLineTransaction)
        {
            // Each step is guarded by a flag kept on the offline record, so a retry after a
            // partial failure skips what already succeeded.
            if (!offLineTransaction.Posted)
            {
                RetailTransactionActionResult callResult = null;
                try
                {
                    callResult = remoteRepository.TransactionPostPreCalc(offLineTransaction.RetailTransaction, localRepository, tenderTypeRepository);
                }
                catch (Exception x)
                {
                    // A failure whose message contains this text is treated as an earlier
                    // successful post; the local transaction is then used as the result, keeping
                    // its own id and number.
                    if (x.Message.Contains("[0099]-The record in table POS Voided Transaction already exists."))
                    {
                        // this has already been posted
                        callResult = new RetailTransactionActionResult { Transaction = offLineTransaction.RetailTransaction };
                    }
                    else
                    {
                        throw;
                    }
                }
                // The record is marked posted under its old id, then the in-memory id and number
                // switch to the returned ones, so the email mark and delete below use the new id.
                MarkOffLineTransactionAsPosted(localRepository, offLineTransaction.RetailTransaction.Id, callResult.Transaction.Id, callResult.Transaction.TransactionNumber);
                offLineTransaction.RetailTransaction.Id = callResult.Transaction.Id;
                offLineTransaction.RetailTransaction.TransactionNumber = callResult.Transaction.TransactionNumber;
            }

            // Sent once and only when an address was recorded; if sending throws, the record stays
            // marked posted but unsent, and the next attempt only retries the email.
            if (!offLineTransaction.EmailSent && !string.IsNullOrEmpty(offLineTransaction.Email))
            {
                EmailReceipt(remoteRepository, offLineTransaction.RetailTransaction, offLineTransaction.Email);
                MarkOffLineTransactionEmailAsSent(localRepository, offLineTransaction.RetailTransaction.Id);
            }

            // Reached only after both steps succeed; the record is deleted recursively by its
            // current id.
            DeleteOffLineTransaction(localTransactionRepository, offLineTransaction.RetailTransaction.Id, true);
        }

        public void PostRetailTransactionLocally(ILocalTransactionRepository repository, IRemoteTerminalRepository terminalRepository, OffLineTransaction transaction)
        {
            // Same receipt-number and end-time steps as a remote post, and OfflinePosted is set
            // before the local store.
            GenerateReceiptID(transaction.RetailTransaction, terminalRepository);
            transaction.RetailTransaction.EndDateTime = DateTime.Now;
            transaction.RetailTransaction.OfflinePosted = true;
            repository.PostOffLineTransaction(transaction);

            // Receipt id bookkeeping happens only after the local store returns.
            if (CrossSettings.Current.GetValueOrDefault(ReceiptIdIsGeneratedOnPos, false) &&
                !string.IsNullOrEmpty(transaction.RetailTransaction.ReceiptNumber))
            {
                UpdateReceiptId(transaction.RetailTransaction.ReceiptNumber, transaction.RetailTransaction.Terminal.Id);
            }
        }

        /// <summary>
        /// Counts offline records through the given repository.
        /// </summary>
        public long GetOffLineTransactonCount(ILocalTransactionRepository repository, ILocalServiceContext context = null)
        {
            return repository.GetOffLineTransactonCount(context);
        }

        /// <summary>
        /// The email is stored against the transaction locally;
        /// PostOffLineRetailTransactionRemotely later sends it once.
        /// </summary>
        public void UpdateTransactionEmail(ILocalTransactionRepository repository, RetailTransaction transaction, string email, ILocalServiceContext context = null)
        {
            repository.UpdateTransactionEmail(transaction, email, context);
        }

        public void MarkOffLineTransactionEmailAsSent(ILocalTransactionRepository repository, string transactionID, ILocalServiceContext context = null)
        {
            // Sets the flag that stops PostOffLineRetailTransactionRemotely from resending the
            // receipt.
            repository.MarkOffLineTransactionEmailAsSent(transactionID, context);
        }

        public void MarkOffLineTransactionAsPosted(ILocalTransactionRepository repository, string transactionID, string newID, string newTransactionNumber, ILocalServiceContext context = null)
        {
            // Both the old id and the new id and number are handed over so the repository can find
            // and rename the record.
            repository.MarkOffLineTransactionAsPosted(transactionID, newID, newTransactionNumber, context);
        }

        public void DeleteOffLineTransaction(ILocalTransactionRepository repository, string id, bool recursive, ILocalServiceContext context = null)
        {
            // The recursive flag is forwarded as given.
            repository.DeleteOffLineTransaction(id, recursive, context);
        }

        public Task<List<OffLineTransaction>> GetOffLineTransactionsAsync(ILocalTransactionRepository repository, bool recursive, ILocalServiceContext context = null)
        {
            // Returns the started task directly instead of awaiting it.
            return Task.Factory.StartNew(() => GetOffLineTransactions(repository, recursive, context));
        }

        public Task<OffLineTransaction> GetOffLineTransactionAsync(ILocalTransactionRepository repository, string id, ILocalServiceContext context = null)
        {
            // Returns the started task directly instead of awaiting it.
            return Task.Factory.StartNew(() => GetOffLineTransaction(repository, id, context));
        }

        public async Task PostOffLineRetailTransactionRemotelyAsync(ILocalTransactionRepository localRepository, IRemoteTransactionRepository remoteRepository, ITenderTypeRepository tenderTypeRepository, OffLineTransaction offLineTransaction)
        {
            // Background-task form of the offline upload; its per-step flags still apply.
            await Task.Run(() => PostOffLineRetailTransactionRemotely(localRepository, remoteRepository, tenderTypeRepository, offLineTransaction));
        }

        private void SaveTransactionToJournal(ILocalTransactionRepository repository, RetailTransaction transaction)
        {
            // Private; callers use SaveTransactionToJournalAsync.
            repository.SaveTransactionToJournal(transaction);
        }

        private List<RetailTransaction> LoadTransactionsFromJournal(ILocalTransactionRepository repository)
        {
            // Newest first: ordered by end date, then time of day, both descending. Transactions
            // without EndDateTime come after all dated ones, since null compares lower than any
            // value.
            return repository.LoadTransactionsFromJournal().OrderByDescending(c => c.EndDateTime.HasValue ? c.EndDateTime.Value.Date : (DateTime?)null).ThenByDescending(c => c.EndDateTime.HasValue ? c.EndDateTime.Value.TimeOfDay : (TimeSpan?)null).ToList();
        }

        private RetailTransaction LoadTransactionFromJournal(ILocalTransactionRepository repository, string id)
        {
            // Private; callers use LoadTransactionFromJournalAsync.
            return repository.LoadTransactionFromJournal(id);
        }

        public async Task SaveTransactionToJournalAsync(ILocalTransactionRepository repository, RetailTransaction transaction)
        {
            // Uses Task.Factory.StartNew; the task completes when the journal save does.
            await Task.Factory.StartNew(() => SaveTransactionToJournal(repository, transaction));
        }

        public async Task<List<RetailTransaction>> LoadTransactionsFromJournalAsync(ILocalTransactionRepository repository)
        {
            // The returned list is already sorted newest first by LoadTransactionsFromJournal.
            return await Task.Factory.StartNew(() => LoadTransactionsFromJournal(repository));
        }

        public async Task<RetailTransaction> LoadTransactionFromJournalAsync(ILocalTransactionRepository repository, string id)
        {
            // Reads one journal transaction by id on a background task.
            return await Task.Factory.StartNew(() => LoadTransactionFromJournal(repository, id));
        }


        #endregion
    }
}
