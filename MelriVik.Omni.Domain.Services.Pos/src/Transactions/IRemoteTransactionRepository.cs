/*
 * Declares the back-office transaction operations a terminal calls. The suspended-sale,
 * calculation and posting calls take the ILocalTransactionRepository as an argument, and
 * TransactionPostPreCalc also takes an ITenderTypeRepository. An implementation can therefore read
 * the device's data while it works. Calculation and posting calls answer with a
 * RetailTransactionActionResult. Printing comes in several shapes: a receipt or tender receipt as
 * a string, a buffer as a list of PrintLine lists, and an X or Z report chosen by isXreport.
 */
using System.Collections.Generic;
using MelriVik.Omni.Domain.DataModel.Base.Printer;
using MelriVik.Omni.Domain.DataModel.Pos.Payments;
using MelriVik.Omni.Domain.DataModel.Pos.TenderTypes;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions;
using MelriVik.Omni.Domain.Services.Pos.TenderTypes;

namespace MelriVik.Omni.Domain.Services.Pos.Transactions
{
    /// <summary>
    /// The transactions on the back office: calculating, posting, suspending, printing.
    /// </summary>
    public interface IRemoteTransactionRepository
    {
        void SuspendRetailTransaction(RetailTransaction retailTransaction, string identifier);
        List<SuspendedTransaction> GetAllSuspendedTransactions(string storeId);
        /// <summary>
        /// Fetching a suspended sale also takes the local repository, unlike listing suspended
        /// sales, which needs only the store id.
        /// </summary>
        RetailTransaction GetSuspendedRetailTransaction(string id, ILocalTransactionRepository localTransactionRepository);
        RetailTransactionActionResult RetailTransactionCalc(RetailTransaction retailTransaction, ILocalTransactionRepository localTransactionRepository);
        RetailTransactionActionResult PostRetailTransaction(RetailTransaction retailTransaction, ILocalTransactionRepository localTransactionRepository);
        RetailTransactionActionResult TransactionPostPreCalc(RetailTransaction retailTransaction, ILocalTransactionRepository localTransactionRepository, ITenderTypeRepository tenderTypeRepository);
        RetailTransactionActionResult CalculateRefundTransaction(RetailTransaction retailTransaction, ILocalTransactionRepository localTransactionRepository);
        RetailTransaction GetTransactionByReceiptNumber(string storeId, string terminalId, string receiptNumber);
        string PrintReceipt(string storeId, string terminalId, string transactionNumber, bool printCustomerPaymentReceiptCopy, bool printMerchantPaymentReceiptCopy);
        List<List<PrintLine>> PrintBuffer(string storeId, string terminalId, string transactionNumber);
        List<PrintLine> PrintXZReport(string storeId, string terminalId, string staffId, bool isXreport);
        string PrintTenderReceipt(PaymentLine tenderLine, bool printAsCopy, bool printCustomerPaymentReceiptCopy, bool printMerchantPaymentReceiptCopy);
        void PrintSettlement(string storeId, string terminalId, string staffId, Dictionary<string, string> receiptInfo);
        /// <summary>
        /// The answer is a boolean; isFloatEntry and the tender type name travel with the amount,
        /// so one call covers both kinds of entry.
        /// </summary>
        bool ShiftChange(string storeId, string terminalId, string staffId, decimal amount, bool isFloatEntry, TenderTypeName tenderTypeName);
        bool EmailReceipt(string storeId, string terminalId, string transactionId, string eMail);
        /// <summary>
        /// specificReceiptNumberToGet defaults to an empty string, so callers may leave it out. The
        /// two booleans pick mobile and stationary transactions separately.
        /// </summary>
        List<TransactionJournalEntry> GetLatestTransactions(string storeId, string terminalId, int numberOfTransactionsToGet, bool getMobileTransactions,
            bool getStationaryTransactions, string specificReceiptNumberToGet = "");
        JournalTransaction GetJournalTransaction(string storeId, string terminalId, string transactionNumber);
    }
}
