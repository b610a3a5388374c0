/*
 * Approves requests locally: Purchase, Refund and Void all pass through Answer, and Void first
 * requires the original terminal number. Answer checks the amount, raises a progress message and
 * builds an approved contactless credit-card response. That response gets the next six-digit
 * terminal number, a masked card and two receipts, and becomes the last transaction. The counter
 * and the last transaction belong to this instance. Among the feature flags only standalone refund
 * and receipts in the response are true.
 */
using MelveDex.Core;
using MelveDex.Domain;
using MelveDex.Domain.EFT;
using System;
using System.Globalization;
using System.Threading.Tasks;

namespace MelveDex.Plugin.Mock
{
    /// <summary>
    /// Answers each request from the request itself: any amount above zero is approved under a
    /// new terminal number, with a customer and a merchant receipt.
    /// </summary>
    public class EFT : IEFT, IPayFeatureFlag, IPED
    {
        private readonly Logger logger;
        private TransactionResponse lastTransaction;
        /// <summary>
        /// The counter is incremented before it is used, so the first transaction gets "000001".
        /// </summary>
        private int transactionNumber;

        public bool IsCashbackFromPOS => false;
        public bool IsCashbackOnTerminal => false;
        public bool IsTipFromPOS => false;
        public bool IsTipOnTerminal => false;
        public bool IsSurchargeFromPOS => false;
        public bool IsTaxFromPOS => false;
        public bool IsManualEntryFromPOS => false;
        public bool IsMOTOFromPOS => false;
        public bool IsTokenInResponse => false;
        public bool IsTokenEFT => false;
        public bool IsReferencedRefund => false;
        public bool IsStandaloneRefund => true;
        public bool IsProductLevelBlocking => false;
        public bool IsVoidAny => false;
        public bool IsVoucher => false;
        public bool IsReceiptInResponse => true;
        public bool IsVoidHandledAsRefund => false;
        public bool IsForceFlagPossible => false;
        public bool IsInstallmentFromPOS => false;
        public bool IsInstallmentFromPED => false;

        public event EFTProgressUpdate ProgressUpdate;

        public EFT(Logger logger)
        {
            this.logger = logger;
        }

        public Task<TransactionResponse> PurchaseAsync(PurchaseRequest purchaseRequest)
        {
            return Task.FromResult(Answer(purchaseRequest, TransactionType.Purchase));
        }

        public Task<TransactionResponse> RefundAsync(RefundRequest refundRequest)
        {
            return Task.FromResult(Answer(refundRequest, TransactionType.Refund));
        }

        /// <summary>
        /// A void names the transaction it cancels by the terminal number its response gave.
        /// </summary>
        public Task<TransactionResponse> VoidAsync(VoidRequest voidRequest)
        {
            // The null-conditional makes a missing OriginalIds throw as well. Only the presence of
            // the id is checked.
            if (string.IsNullOrEmpty(voidRequest.OriginalIds?.EFTTransactionId))
            {
                throw new EFTArgumentException(EFTException.EFTErrorCode.InvalidArguments, ParamName.transactionId, "The transaction to void is not given");
            }
            // A void still goes through Answer, so it also needs an amount above zero.
            return Task.FromResult(Answer(voidRequest, TransactionType.Void));
        }

        /// <summary>
        /// Before any transaction this is an empty response of type None.
        /// </summary>
        public Task<TransactionResponse> GetLastTransactionAsync()
        {
            // The field is null until the first approved request.
            return Task.FromResult(lastTransaction ?? new TransactionResponse());
        }

        private TransactionResponse Answer(BaseRequest request, TransactionType transactionType)
        {
            logger.Log(LoggingLevel.Information, $"Request: {request}");
            // A missing breakdown, or a total of zero or less, throws before the progress event
            // and the counter. A rejected request therefore changes neither the numbering nor the
            // last transaction.
            if (request.AmountBreakdown == null || request.AmountBreakdown.TotalAmount <= 0)
            {
                throw new EFTArgumentException(EFTException.EFTErrorCode.InvalidArguments, ParamName.amountBreakdown, "The amount must be above zero");
            }
            // A purchase, for example, sends "Purchase: present card".
            ProgressUpdate?.Invoke($"{transactionType}: present card");

            TransactionResponse response = new TransactionResponse(request)
            {
                TransactionType = transactionType,
                AuthorizationStatus = AuthorizationStatus.Approved,
                ResultCode = ResultCode.Success,
                EftMessage = "Approved",
                TenderType = TenderType.CreditCard,
                VerificationMethod = EFTVerificationMethod.Contactless
            };
            // "D6" pads to six digits, so 7 becomes "000007". Past 999999 the number simply grows
            // longer.
            response.Ids.EFTTransactionId = (++transactionNumber).ToString("D6");
            // The time comes from the local clock, and the invariant culture keeps the format the
            // same on every device locale.
            response.Ids.TransactionDateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            response.CardDetails.CardNumber = "************0000";
            response.CardDetails.CardIssuer = "MOCK";
            // The receipts are built only after the ids and card details are set, because
            // CreateReceipt prints those values.
            response.CustomerReceipt = CreateReceipt(response, ReceiptType.Customer);
            response.MerchantReceipt = CreateReceipt(response, ReceiptType.Merchant);
            // Only an approved response reaches this line, so the last transaction never holds a
            // rejection.
            lastTransaction = response;
            logger.Log(LoggingLevel.Information, $"Response: {response}");
            return response;
        }

        private static Receipt CreateReceipt(TransactionResponse response, ReceiptType receiptType)
        {
            Receipt receipt = new Receipt(receiptType);
            receipt.Lines.Add(new ReceiptLine { Line = " MOCK TERMINAL", TextSize = TextSize.Large, TextWeight = TextWeight.Bold });
            // Any type other than Purchase or Refund is titled VOID.
            string title = response.TransactionType == TransactionType.Purchase ? "PURCHASE" : response.TransactionType == TransactionType.Refund ? "REFUND" : "VOID";
            receipt.Lines.Add(new ReceiptLine { Line = " " + title, TextWeight = TextWeight.Bold });
            // The amount always shows two decimals with a dot, so 12.5 prints as "12.50".
            receipt.Lines.Add(new ReceiptLine { Line = $"AMOUNT {response.AmountBreakdown.TotalAmount.ToString("0.00", CultureInfo.InvariantCulture)} {response.AmountBreakdown.CurrencyCode}", TextWeight = TextWeight.Bold });
            receipt.Lines.Add(new ReceiptLine { Line = "CARD " + response.CardDetails.CardNumber });
            receipt.Lines.Add(new ReceiptLine { Line = "TERMINAL NO " + response.Ids.EFTTransactionId });
            receipt.Lines.Add(new ReceiptLine { Line = "REFERENCE " + response.Ids.TransactionId });
            receipt.Lines.Add(new ReceiptLine { Line = response.Ids.TransactionDateTime });
            receipt.Lines.Add(new ReceiptLine { Line = " APPROVED" });
            receipt.Lines.Add(new ReceiptLine { Line = receiptType == ReceiptType.Customer ? " CUSTOMER COPY" : " MERCHANT COPY" });
            return receipt;
        }
    }
}
