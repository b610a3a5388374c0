/*
 * Relays point-of-sale transaction, suspend, print, shift and receipt requests to a remote
 * service, each through PostData with an anonymous payload and an action name. The
 * transaction-posting methods pass the reply through RecoverRetailTransaction, which copies back
 * selected local state from the sent transaction, reloads the customer or loyalty contact, lets
 * the local repository restore its entries and recalculates totals. The calculation calls strip
 * tender lines before sending and put them back afterwards. The print methods turn the returned
 * print buffers into lists of PrintLine receipts and fill in a printer logo. That logo is held in
 * two static fields shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelriVik.Omni.Domain.DataModel.Base.Printer;
using MelriVik.Omni.Domain.DataModel.Base.Retail;
using MelriVik.Omni.Domain.DataModel.Loyalty.Members.SpecialCase;
using MelriVik.Omni.Domain.DataModel.Pos.Payments;
using MelriVik.Omni.Domain.DataModel.Pos.Replication;
using MelriVik.Omni.Domain.DataModel.Pos.TenderTypes;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions.Exceptions;
using MelriVik.Omni.Domain.Services.Pos.TenderTypes;
using MelriVik.Omni.Domain.Services.Pos.Transactions;
using MelriVik.Omni.Infrastructure.Data.Omniservice.Base;
using MelriVik.Omni.Infrastructure.Data.Omniservice.Pos.Customers;
using MelriVik.Omni.Infrastructure.Data.Omniservice.Pos.Images;
using MelriVik.Omni.Infrastructure.Data.Omniservice.Pos.LoyaltyContacts;
using Newtonsoft.Json;

namespace MelriVik.Omni.Infrastructure.Data.Omniservice.Pos.Transactions
{
    /// <summary>
    /// Holds no per-instance state, so separate instances behave the same apart from the static
    /// logo cache they share.
    /// </summary>
    public class TransactionRepository : BaseRepository, IRemoteTransactionRepository, ITransactionRepository
    {
        /// <summary>
        /// Cached printer logo image as a Base64 string, shared by AddStoreLogoToReceipt and
        /// PrintBuffer; once set it is reused until PrintBuffer replaces it.
        /// </summary>
        private static string base64Logo;
        /// <summary>
        /// Media id of the logo currently in base64Logo; only PrintBuffer sets it, to tell whether
        /// the cache already holds the logo its print job names.
        /// </summary>
        private static string logoMediaId;

        /// <summary>
        /// Sends the transaction without its payments under TransactionRefund and returns the
        /// recalculated result with the original payments attached again; the passed transaction is
        /// changed in place along the way.
        /// </summary>
        public RetailTransactionActionResult CalculateRefundTransaction(
            RetailTransaction retailTransaction,
            ILocalTransactionRepository localTransactionRepository)
        {

            // Backups payments to restore after modifying the transaction
            var backupPayments = new List<PaymentLine>();
            // The copy holds references to the same PaymentLine objects, taken before the list is
            // emptied, because the list object itself is cleared next.
            backupPayments.AddRange(retailTransaction.TenderLines);

            //-- Clear payments on the transaction - this is required by NAV
            retailTransaction.TenderLines.Clear();

            // Send NAV a transaction without payments

            var transactionActionResult = RecoverRetailTransaction(PostData<RetailTransactionActionResult>(new { retailTransaction = retailTransaction }, "TransactionRefund"), retailTransaction, localTransactionRepository);

            // Restore payments
            transactionActionResult.Transaction.TenderLines.AddRange(backupPayments);
            // RecoverRetailTransaction assigned the sent transaction's TenderLines list, the one
            // cleared above, to the result, so this AddRange refills that shared list and the
            // caller's transaction gets its payments back as well; recalculation then counts them
            // in the totals.
            transactionActionResult.Transaction.Calculate(false);

            // The reply's Transaction must be non-null, since RecoverRetailTransaction and the
            // lines above dereference it.
            return transactionActionResult;
        }


        /// <summary>
        /// Same payment strip-and-restore sequence as CalculateRefundTransaction under
        /// TransactionCalc, and it also keeps the receipt number the transaction had before the
        /// call.
        /// </summary>
        public RetailTransactionActionResult RetailTransactionCalc(RetailTransaction retailTransaction,
            ILocalTransactionRepository localTransactionRepository)
        {
            // Backups payments to restore after modifying the transaction
            var backupPayments = new List<PaymentLine>();
            // The payments are copied before the list is cleared, so they can be attached again
            // after the reply comes back.
            backupPayments.AddRange(retailTransaction.TenderLines);

            //-- Clear payments on the transaction - this is required by NAV
            retailTransaction.TenderLines.Clear();

            // Send NAV a transaction without payments
            var lastReceiptNo = retailTransaction.ReceiptNumber;
            // The receipt number is read before the call because the reply's value replaces it
            // once recovery has run.
            var actionResult = RecoverRetailTransaction(PostData<RetailTransactionActionResult>(new { retailTransaction = retailTransaction }, "TransactionCalc"), retailTransaction, localTransactionRepository);

            //Same as done in centralOrderingRepository , server actually generates a new receipt number for already posted transaction do not allow that behaviour
            actionResult.Transaction.ReceiptNumber = lastReceiptNo;

            // As in the refund path, this list is the original transaction's list after recovery,
            // so both objects show the restored payments.
            actionResult.Transaction.TenderLines.AddRange(backupPayments);
            // Recalculates only after the payments are back, so the totals include them.
            actionResult.Transaction.Calculate(false);
            // Returns the wrapper object the server sent, with its Transaction changed in place.
            return actionResult;
        }

        /// <summary>
        /// Posts the transaction with its payments intact; the sent transaction acts as the old one
        /// during recovery, so its Id, dates, tender lines and customer or contact replace those in
        /// the reply.
        /// </summary>
        public RetailTransactionActionResult PostRetailTransaction(RetailTransaction retailTransaction, ILocalTransactionRepository localTransactionRepository)
        {
            // Unlike the calc methods, the tender lines are not removed, so the server receives
            // every payment.
            return RecoverRetailTransaction(PostData<RetailTransactionActionResult>(new { retailTransaction = retailTransaction }, "TransactionPost"), retailTransaction, localTransactionRepository);
        }

        /// <summary>
        /// Normalises the transaction with FixPostTransaction before posting. Because that method
        /// changes the instance in place and returns it, the same fixed object also serves as the
        /// old transaction during recovery.
        /// </summary>
        public RetailTransactionActionResult TransactionPostPreCalc(RetailTransaction retailTransaction, ILocalTransactionRepository localTransactionRepository, ITenderTypeRepository tenderTypeRepository)
        {
            // The payload is built before recovery runs, so the server sees voided zero-quantity
            // lines and filled-in tender types.
            return RecoverRetailTransaction(PostData<RetailTransactionActionResult>(new { retailTransaction = FixPostTransaction(retailTransaction, tenderTypeRepository) }, "TransactionPostPreCalc"), retailTransaction, localTransactionRepository);
        }


        /// <summary>
        /// Fire-and-forget from the caller's side: the reply is requested as an action result but
        /// discarded.
        /// </summary>
        public void SuspendRetailTransaction(RetailTransaction retailTransaction, string identifier)
        {
            // The identifier goes alongside the transaction and is the key
            // GetSuspendedRetailTransaction later looks the sale up by.
            PostData<RetailTransactionActionResult>(new { transaction = retailTransaction, identifier = identifier }, "TransactionSuspend");
        }

        /// <summary>
        /// Returns whatever list the server sends for the store; nothing here filters or sorts it.
        /// </summary>
        public List<SuspendedTransaction> GetAllSuspendedTransactions(string storeId)
        {
            // The store id is the only filter sent.
            return PostData<List<SuspendedTransaction>>(new { storeId = storeId }, "SuspendedTransactionsByStoreId");
        }

        /// <summary>
        /// The server answers no sale for an identifier it holds no suspended sale under.
        /// </summary>
        public RetailTransaction GetSuspendedRetailTransaction(string id, ILocalTransactionRepository localTransactionRepository)
        {
            // There is no old transaction to copy state from here, so recovery takes the null
            // branch: the Id loses its braces and the customer or contact is reloaded by id.
            var result = PostData<RetailTransactionActionResult>(new { id = id }, "TransactionGetSuspended");
            // A reply whose Transaction is null is turned into an exception before recovery, which
            // would otherwise dereference it.
            if (result.Transaction == null)
            {
                // Callers can catch this to tell a missing suspended sale apart from other
                // failures.
                throw new SuspendedTransactionNotFoundException();
            }
            // Passes null as the old transaction, so, for example, an Id of "{A1}" comes back as
            // "A1".
            return RecoverRetailTransaction(result, null, localTransactionRepository).Transaction;
        }

        /// <summary>
        /// Returned as deserialized, without the recovery step the posting methods use.
        /// </summary>
        public RetailTransaction GetTransactionByReceiptNumber(string storeId, string terminalId, string receiptNumber)
        {
            // All three keys together identify the receipt on the server side.
            return PostData<RetailTransaction>(new { storeId = storeId, terminalId = terminalId, receiptNumber = receiptNumber }, "TransactionByReceiptNumber");
        }

        /// <summary>
        /// Fills only the first Image line of one receipt, and only when it holds no image or the
        /// placeholder value "0"; a line that already carries an image is left as is.
        /// </summary>
        private void AddStoreLogoToReceipt(List<PrintLine> receiptLines, string storeId)
        {
            // Later image lines, if any, are not touched.
            var logoLine = receiptLines.FirstOrDefault(x => x.LineType == PrintLineType.Image);
            if (logoLine != null)
            {
                // Both an empty value and "0" are treated as a missing image.
                if (string.IsNullOrEmpty(logoLine.Base64Image) || logoLine.Base64Image == "0")
                {
                    // The cache is checked first, so the logo is fetched at most until one fetch
                    // succeeds; after that every call reuses the cached image, whatever storeId is
                    // passed.
                    if (string.IsNullOrEmpty(base64Logo))
                    {
                        // The logo is requested at a 500 by 500 size for the given store.
                        var logo = new ImagePosRepository().ImagePrinterLogoGetByStoreId(storeId, new ImageSize(500, 500));

                        // When no logo comes back nothing is cached, so the next call tries again
                        // and the line stays without an image.
                        if (logo != null)
                        {
                            // Stores the fetched logo in the shared cache so later calls skip the
                            // lookup.
                            base64Logo = logo.Image;
                            // The same fetched image also fills the current line.
                            logoLine.Base64Image = logo.Image;
                        }
                    }
                    else
                    {
                        // Uses the cached logo from an earlier fetch here or from PrintBuffer.
                        logoLine.Base64Image = base64Logo;
                    }
                }
            }
        }

        /// <summary>
        /// Sends only the store, terminal and transaction numbers; the two copy flags do not reach
        /// the request. Returns the server's string reply.
        /// </summary>
        public string PrintReceipt(string storeId, string terminalId, string transactionNumber, bool printCustomerPaymentReceiptCopy, bool printMerchantPaymentReceiptCopy)
        {
            // Only three fields of the request are set here.
            var request = new PrinterRequest
            {
                StoreNo = storeId,
                TerminalNo = terminalId,
                TransactionNo = transactionNumber
            };
            // The reply string is returned without processing.
            return PostData<string>(new { printerRequest = request }, "PrintReceipt");
        }

        /// <summary>
        /// Requests an X report when isXreport is true and a Z report otherwise, and returns the
        /// first receipt produced from the reply, or an empty list when conversion yields none.
        /// </summary>
        public List<PrintLine> PrintXZReport(string storeId, string terminalId, string staffId, bool isXreport)
        {
            // The request carries store, terminal, staff and the X or Z choice.
            var result = PostData<List<EodReportRepsonse>>(new
            {
                eodReportRequest = new EodReportRequest
                {
                    StoreNo = storeId,
                    TerminalNo = terminalId,
                    StaffId = staffId,
                    IsXReport = isXreport
                }
            }, "EodReport");

            // The response rows are copied field by field into the buffer type that
            // ConvertNavToBaseReceipt accepts.
            var printBuffer = new List<NavPrintBuffer>();

            // Each response row becomes one buffer entry.
            foreach (var item in result)
            {
                // PrintedLineNo maps to LineNo; the rest copy across by matching names.
                printBuffer.Add(new NavPrintBuffer
                {
                    Text = item.Text,
                    LineType = item.LineType,
                    Width = item.Width,
                    Height = item.Height,
                    BCPos = item.BCPos,
                    BCType = item.BCType,
                    BufferIndex = item.BufferIndex,
                    HostID = item.HostId,
                    LineNo = item.PrintedLineNo,
                    PageNo = item.PageNo,
                    ProfileID = item.ProfileId,
                    StationNo = item.StationNo,
                    TransactionNo = item.TransactionNo,
                    TransactionType = item.TransactionType
                });
            }
            // The conversion groups buffer entries into separate receipts, one inner list per
            // receipt.
            var allLines = PrintLine.ConvertNavToBaseReceipt(printBuffer);
            // An empty reply ends in an empty list instead of indexing an empty collection.
            if (allLines.Any())
            {
                // Only the receipt that is returned gets the logo filled in.
                AddStoreLogoToReceipt(allLines[0], storeId);
                // Any further receipts from the conversion are dropped.
                return allLines[0];
            }

            // Returns an empty list when the conversion produced no receipts.
            return new List<PrintLine>();
        }

        /// <summary>
        /// Records a shift money movement and returns the server's yes or no; IsFloatEntry true
        /// sends FloatEntry, false sends DropNoSale.
        /// </summary>
        public bool ShiftChange(string storeId, string terminalId, string staffId, decimal amount, bool IsFloatEntry, TenderTypeName tenderTypeName)
        {
            // The reply is read as a bool.
            return PostData<bool>(new
            {
                request = new ShiftRequest
                {
                    StoreNo = storeId,
                    TerminalNo = terminalId,
                    StaffId = staffId,
                    Amount = amount,
                    ShiftAction = IsFloatEntry ? ShiftAction.FloatEntry : ShiftAction.DropNoSale,
                    TenderTypeId = tenderTypeName
                }
            }, "ShiftEntry");
        }

        /// <summary>
        /// Fetches the print buffer for one transaction and returns it as a list of receipts, with
        /// the logo filled in. The reply comes either as one JSON-encoded print job or as plain
        /// buffer rows.
        /// </summary>
        public List<List<PrintLine>> PrintBuffer(string storeId, string terminalId, string transactionNumber)
        {
            // The reply is a list of raw buffer rows.
            var printList = PostData<List<PrintBufferResponse>>(new { storeId = storeId, terminalId = terminalId, transactionNumber = transactionNumber }, "PrintBuffer");
            // Each path below assigns this before the final logo pass.
            List<List<PrintLine>> result;

            // Only a single row of type 99 is read as a JSON job; two or more rows go through the
            // plain mapping even if one is type 99.
            if (printList.Count == 1 && printList[0].LineType == 99) // This is a JSON buffer
            {
                // The whole job, including printer settings, arrives inside that row's Text.
                var navPrintJob = JsonConvert.DeserializeObject<NavPrintJob>(printList[0].Text);
                // The job's own buffer is converted into receipts.
                result = PrintLine.ConvertNavToBaseReceipt(navPrintJob.PrintBuffer);
                // A logo reference in the printer settings decides which media image to use.
                if (!string.IsNullOrEmpty(navPrintJob.PrinterSettings.Logo))
                {
                    // The media id sits between braces. For "{ABC}" the start is 0 + 1 = 1 and the
                    // end is 4 - 1 = 3.
                    var idPosStart = navPrintJob.PrinterSettings.Logo.IndexOf('{') + 1;
                    // With no closing brace IndexOf gives -1, so the end is -2 and the check below
                    // fails.
                    var idPosEnd = navPrintJob.PrinterSettings.Logo.IndexOf('}') - 1;
                    // The end must lie past the start, so for example "{A}" gives start 1 and end
                    // 1 and is skipped along with its one-character id.
                    if (idPosEnd > idPosStart)
                    {
                        // Length is end - start + 1, so "{ABC}" yields Substring(1, 3), which is
                        // "ABC".
                        var id = navPrintJob.PrinterSettings.Logo.Substring(idPosStart, (idPosEnd - idPosStart) + 1);
                        // Refetches when nothing is cached or the cached image belongs to another
                        // media id, so one id is fetched once until a different id comes along.
                        if (string.IsNullOrEmpty(base64Logo) || logoMediaId != id)
                        {
                            // Replaces the shared cache that AddStoreLogoToReceipt also reads
                            // from.
                            base64Logo = new ImagePosRepository().ImageGetByMediaId(id, new ImageSize(500, 500)).Image;
                            // Remembers which id the cache now holds.
                            logoMediaId = id;
                        }

                        // Lines are only overwritten when a logo image is actually available.
                        if (!string.IsNullOrEmpty(base64Logo))
                        {
                            // Each receipt's first image line is overwritten with this media logo,
                            // even one that already held an image.
                            foreach (var line in result)
                            {
                                // Only the first Image line of each receipt is set.
                                var logoLine = line.FirstOrDefault(x => x.LineType == PrintLineType.Image);
                                if (logoLine != null)
                                {
                                    // Assigns the media logo from the cache.
                                    logoLine.Base64Image = base64Logo;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Regular formatting
                var buffer = new List<NavPrintBuffer>();
                // Plain rows map one to one onto buffer entries, as in PrintXZReport.
                foreach (var item in printList)
                {
                    // The row's field values are copied into a buffer entry.
                    buffer.Add(new NavPrintBuffer
                    {
                        Text = item.Text,
                        LineType = item.LineType,
                        Width = item.Width,
                        Height = item.Height,
                        BCPos = item.BCPos,
                        BCType = item.BCType,
                        BufferIndex = item.BufferIndex,
                        HostID = item.HostId,
                        LineNo = item.PrintedLineNo,
                        PageNo = item.PageNo,
                        ProfileID = item.ProfileId,
                        SetBackPrinting = item.SetBackPrinting >= 1,
                        StationNo = item.StationNo,
                        TransactionNo = item.TransactionNo,
                        TransactionType = item.TransactionType
                    });
                }
                // The buffer entries are grouped into receipts.
                result = PrintLine.ConvertNavToBaseReceipt(buffer);
            }
            // Runs for both paths; receipts whose image line is already filled are left alone by
            // AddStoreLogoToReceipt.
            foreach (var receipt in result)
            {
                // Fills any image line still empty or "0".
                AddStoreLogoToReceipt(receipt, storeId);
            }
            // Returns all receipts, possibly an empty list.
            return result;
        }

        /// <summary>
        /// Parameter names become the lowercase payload keys storeid, terminalid, transactionid and
        /// mail.
        /// </summary>
        public bool EmailReceipt(String storeId, String terminalId, String transactionId, String eMail)
        {
            // Returns the server's bool reply.
            return PostData<bool>(new { storeid = storeId, terminalid = terminalId, transactionid = transactionId, mail = eMail }, "EmailReceipt");
        }

        /// <summary>
        /// Builds a tender receipt request from the payment line and returns the server's reply.
        /// printAsCopy sets the copy flag, and the two copy flags together select which payment
        /// receipts to print.
        /// </summary>
        public string PrintTenderReceipt(PaymentLine tenderLine, bool printAsCopy, bool printCustomerPaymentReceiptCopy, bool printMerchantPaymentReceiptCopy)
        {
            // Store, terminal and staff come from the payment itself, not from a transaction.
            var request = new PrintTenderRequest
            {
                TerminalId = tenderLine.Payment.TerminalId,
                StoreId = tenderLine.Payment.StoreId,
                StaffId = tenderLine.Payment.StaffId,
                PrintMethod = PrintMethod.WebService,
                PrintAsCopy = printAsCopy
            };

            // Both flags true gives CustomerMerchant; only customer gives Customer; only merchant
            // gives Merchant; neither gives NoPrint.
            if (printCustomerPaymentReceiptCopy && printMerchantPaymentReceiptCopy)
            {
                request.PrintPaymentReceiptCode = PrintPaymentReceiptCode.CustomerMerchant;
            }
            else if (printCustomerPaymentReceiptCopy)
            {
                request.PrintPaymentReceiptCode = PrintPaymentReceiptCode.Customer;
            }
            else if (printMerchantPaymentReceiptCopy)
            {
                request.PrintPaymentReceiptCode = PrintPaymentReceiptCode.Merchant;
            }
            else
            {
                request.PrintPaymentReceiptCode = PrintPaymentReceiptCode.NoPrint;
            }

            // Offline payments are always printed as an open payment.
            if (tenderLine.Payment.TenderType.Function == TenderTypeFunction.OfflinePayment)
            {
                request.PrintTenderStatus = PrintTenderStatus.Open;
                request.TransactionType = TenderTransactionType.Payment;
            }
            else if (tenderLine.Payment.TenderType.Function == TenderTypeFunction.OnlinePayment)
            {
                // For online payments the authorization status picks the print status: Authorized
                // prints Finished, Invalid prints Invalid, Active prints Open, and any other
                // status prints None.
                switch (tenderLine.Payment.AuthorizationStatus)
                {
                    case AuthorizationStatus.Authorized:
                        request.PrintTenderStatus = PrintTenderStatus.Finished;

                        break;
                    case AuthorizationStatus.Invalid:
                        request.PrintTenderStatus = PrintTenderStatus.Invalid;
                        break;
                    case AuthorizationStatus.Active:
                        request.PrintTenderStatus = PrintTenderStatus.Open;
                        break;
                    default:
                        request.PrintTenderStatus = PrintTenderStatus.None;
                        break;

                }
                // Payment, Refund and Void map to the matching tender type; any other value falls
                // back to Payment.
                switch (tenderLine.Payment.TransactionType)
                {
                    case PaymentTransactionType.Payment:
                        request.TransactionType = TenderTransactionType.Payment;
                        break;
                    case PaymentTransactionType.Refund:
                        request.TransactionType = TenderTransactionType.Refund;
                        break;
                    case PaymentTransactionType.Void:
                        request.TransactionType = TenderTransactionType.Void;
                        break;
                    default:
                        request.TransactionType = TenderTransactionType.Payment;
                        break;
                }
            }

            // For tender functions other than offline or online, status and transaction type stay
            // at their defaults, since only these two branches set them.
            request.TenderLine = new Domain.DataModel.Pos.Replication.TenderLine
            {
                Amount = (decimal)tenderLine.Payment.Amount,
                CurrencyCode = tenderLine.Payment.Amount.Currency.Id,
                ReceiptInfo = tenderLine.Payment.ReceiptInfo,
                StaffId = tenderLine.Payment.StaffId,
                StoreId = tenderLine.Payment.StoreId,
                TerminalId = tenderLine.Payment.TerminalId,
                TransactionId = tenderLine.Payment.TransactionId,
                TenderTypeId = tenderLine.Payment.TenderType.Name,
                EFTMessage = tenderLine.Payment.EFTMessage,
                EFTAuthCode = tenderLine.Payment.AuthenticationCode,
                EFTAuthStatus = (tenderLine.Payment.AuthorizationStatus == AuthorizationStatus.ManuallyAuthorized ||
                                 tenderLine.Payment.AuthorizationStatus == AuthorizationStatus.ManuallyUnauthorized)
                                ? EFTAuthorizationStatus.Failed
                                : (EFTAuthorizationStatus)tenderLine.Payment.AuthorizationStatus,
                EFTCardName = tenderLine.Payment.CardType,
                EFTCardNumber = tenderLine.Payment.CardNumber,
                EFTCardType = tenderLine.Payment.CardType,
                EFTTransactionId = tenderLine.Payment.EFTTransactionId,
                EFTVerificationMethod = tenderLine.Payment.VerificationMethod,
            };


            // Returns the server's string reply.
            return PostData<string>(new { transaction = request }, "PrintTender");
        }

        /// <summary>
        /// Sends a settlement print request for the given staff, store and terminal; the dictionary
        /// goes across as receipt info and any reply is discarded.
        /// </summary>
        public void PrintSettlement(String storeId, String terminalId, String staffId, Dictionary<string, string> receiptInfo)
        {
            // Email, Id and PrinterName are sent as empty strings.
            var request = new PrintSettlementRequest();
            request.Email = string.Empty;
            request.Id = string.Empty;
            request.PrinterName = string.Empty;
            request.PrintMethod = PrintMethod.WebService;
            request.StaffId = staffId;
            request.StoreId = storeId;
            request.TerminalId = terminalId;

            // Each key and value pair becomes one ReceiptInfo entry.
            foreach (var key in receiptInfo.Keys)
            {
                request.ReceiptInfo.Add(new ReceiptInfo(key, receiptInfo[key]));
            }

            // The reply string is not used.
            PostData<string>(new { request = request }, "PrintSettlement");

        }

        public List<TransactionJournalEntry> GetLatestTransactions(string storeId, string terminalId, int numberOfTransactionsToGet, bool getMobileTransactions,
            bool getStationaryTransactions, string specificReceiptNumberToGet = "")
        {
            throw new NotSupportedException();
        }

        public JournalTransaction GetJournalTransaction(string storeId, string terminalId, string transactionNumber)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Changes the transaction in place before posting and returns the same instance.
        /// </summary>
        private RetailTransaction FixPostTransaction(RetailTransaction transaction, ITenderTypeRepository tenderTypeRepository)
        {
            // First voids sale lines that have a zero quantity and are not already voided.
            foreach (var saleLine in transaction.SaleLines)
            {
                // Lines that are already voided are skipped, so Void is not called twice.
                if (saleLine.Quantity == 0 && saleLine.Voided == false)
                {
                    saleLine.Void();
                }
            }

            // Then gives an offline tender type to each payment whose tender type has no id.
            if (transaction.TenderLines.Any(x => string.IsNullOrEmpty(x.Payment.TenderType.Id)))
            {
                foreach (var line in transaction.TenderLines.Where(x => string.IsNullOrEmpty(x.Payment.TenderType.Id)))
                {
                    // The tender type is taken from the offline payment function for the
                    // transaction's store.
                    line.Payment.TenderType = tenderTypeRepository.GetTenderType(TenderTypeFunction.OfflinePayment, false, transaction.Terminal.Store.Id, true);
                    // Store, terminal and staff come from the transaction's terminal, and the time
                    // is set to local now.
                    line.Payment.StoreId = transaction.Terminal.Store.Id;
                    line.Payment.TerminalId = transaction.Terminal.Id;
                    line.Payment.StaffId = transaction.Terminal.Staff.Id;
                    line.Payment.DateTime = DateTime.Now;
                }
            }
            // Returns the same instance it was given.
            return transaction;
        }

        //This chunk should be nested in all posting methods
        private RetailTransaction RecoverRetailTransaction(RetailTransaction transaction, RetailTransaction oldTransaction, ILocalTransactionRepository localTransactionRepository)
        {
            //We want to hang on to only a few specific properties of the transaction, when we send it to the back end,
            //as the end point with recover / patch these back into the posted transaction. We do this to avoid problems,
            //for instance with references on POS entries, which might have been deleted, which would cause errors.
            if (oldTransaction != null)
            {
                // With an old transaction its Id, lost-payment flag, return flag, begin and end
                // times and tender lines replace those in the reply. Its sale lines are used only
                // when the reply has none.
                transaction.Id = oldTransaction.Id;
                transaction.CouldHaveLostPaymentData = oldTransaction.CouldHaveLostPaymentData;
                transaction.ReturnNextSaleLine = oldTransaction.ReturnNextSaleLine;
                transaction.BeginDateTime = oldTransaction.BeginDateTime;
                transaction.EndDateTime = oldTransaction.EndDateTime;
                // Sale lines from the reply are kept when present.
                if (transaction.SaleLines == null)
                {
                    transaction.SaleLines = oldTransaction.SaleLines;
                }
                // The list itself is assigned, not copied, so both transactions share one tender
                // line list afterwards.
                transaction.TenderLines = oldTransaction.TenderLines;
            }
            else
            {
                // Without an old transaction the reply's Id is kept but stripped of enclosing
                // braces, for example "{7}" to "7".
                transaction.Id = transaction.Id.Trim(new[] { '{', '}' });
            }

            // The customer is handled first; the loyalty contact is only looked at when there is
            // no customer.
            if (transaction.Customer != null)
            {
                // With no old transaction the customer is reloaded from the customer repository by
                // id.
                if (oldTransaction == null)
                {
                    transaction.Customer = new CustomerRepository().CustomerGetByCustomerId(transaction.Customer.Id);
                }
                else
                {
                    // Otherwise the old transaction's customer object replaces the one in the
                    // reply.
                    transaction.Customer = oldTransaction?.Customer;
                }

            }
            else if (transaction.LoyaltyContact != null)
            {
                // A contact is reloaded by card id when there is no old transaction or the old one
                // held an UnknownMemberContact; otherwise the old contact is kept.
                if (oldTransaction == null || oldTransaction.LoyaltyContact is UnknownMemberContact)
                {
                    transaction.LoyaltyContact = new LoyaltyContactRepository().ContactGetByCardId(transaction.LoyaltyContact.Id, 100);
                }
                else
                {
                    transaction.LoyaltyContact = oldTransaction?.LoyaltyContact;
                }
            }

            // Local recovery runs after the fields above are set, so it works on the restored Id
            // and lines.
            localTransactionRepository.RecoverRetailTransaction(transaction);

            // Recalculates last, so the totals reflect every restored line.
            transaction.Calculate(false);
            return transaction;
        }
        /// <summary>
        /// Same recovery for an action result; it changes the wrapped transaction in place and
        /// returns the wrapper.
        /// </summary>
        private RetailTransactionActionResult RecoverRetailTransaction(RetailTransactionActionResult transactionActionResult, RetailTransaction oldTransaction, ILocalTransactionRepository localTransactionRepository)
        {
            // The returned transaction is the same object, so it is not reassigned.
            RecoverRetailTransaction(transactionActionResult.Transaction, oldTransaction, localTransactionRepository);
            return transactionActionResult;
        }
    }
}
