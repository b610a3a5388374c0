/*
 * Turns the POS's purchase, refund, void and last-transaction calls into Adyen Terminal API
 * messages and turns the replies back into TransactionResponses. PurchaseAsync and RefundAsync
 * both go through PayAsync; VoidAsync and GetLastTransactionAsync build their own payloads.
 * SendAsync wraps every payload in a header and hands it to the EAManagementSwitch's data layer.
 * ToTransactionResponse first runs Check, so a failed reply throws before any field is filled in.
 * Only then does it copy ids, amounts, card data and receipts. The EAManagementSwitch held in eam
 * supplies the log, the POIID and the data layer used in each of these steps.
 */
using Adyen.Model.Nexo;
using Adyen.Model.Nexo.Message;
using MelveDex.Domain;
using MelveDex.Domain.EFT;
using MelveDex.Domain.ExternalAccessoryManagement;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Web;

namespace MelveDex.Plugin.AdyenCom.Switch
{
    /// <summary>
    /// Payments through Adyen's Terminal API: each request becomes a Terminal API message sent through the
    /// plugin's data layer, and an approved reply becomes a TransactionResponse with its receipts. A reply
    /// that is not a success (a refused card included) is raised as an EFTException.
    /// </summary>
    public class EFTSwitch : IEFT, IPayFeatureFlag, IPED, IPreAuth, IUpdatePreAuth, ICancelPreAuth
    {
        /// <summary>
        /// Sent as the SaleID in every message header, so all requests from this class carry the
        /// same sale system name.
        /// </summary>
        private const string SaleId = "MelveDex";

        protected readonly EAManagementSwitch eam;

        public event EFTProgressUpdate ProgressUpdate;

        public EFTSwitch(IEAManagement eaManagement)
        {
            // Only an EAManagementSwitch can supply the Dal, POIID and Log used below. Any other
            // IEAManagement, or null, fails here rather than on the first payment.
            eam = eaManagement as EAManagementSwitch ?? throw new EAException(EAException.EAErrorCode.NotSupported, "Unknown EA management");
        }

        public bool IsCashbackFromPOS => false;
        public bool IsCashbackOnTerminal => false;
        public bool IsTipFromPOS => false;
        public bool IsTipOnTerminal => false;
        public bool IsSurchargeFromPOS => false;
        public bool IsTaxFromPOS => false;
        public bool IsManualEntryFromPOS => false;
        public bool IsMOTOFromPOS => false;
        public bool IsTokenInResponse => false;
        public virtual bool IsTokenEFT => false;
        public bool IsReferencedRefund => false;
        /// <summary>
        /// A refund is sent as a new payment with PaymentType.Refund that carries no link to the
        /// original sale, so refunds stand alone rather than being referenced.
        /// </summary>
        public bool IsStandaloneRefund => true;
        public bool IsProductLevelBlocking => false;
        /// <summary>
        /// A void names the transaction by the id Adyen gave it (Ids.EFTTransactionId).
        /// </summary>
        public bool IsVoidAny => false;
        public bool IsVoucher => false;
        /// <summary>
        /// Receipts come back in the reply and are filled in by ToTransactionResponse.
        /// </summary>
        public bool IsReceiptInResponse => true;
        public bool IsVoidHandledAsRefund => false;
        public bool IsForceFlagPossible => false;
        public bool IsInstallmentFromPOS => false;
        public bool IsInstallmentFromPED => false;

        public Task<TransactionResponse> PurchaseAsync(PurchaseRequest purchaseRequest)
        {
            return PayAsync(purchaseRequest, PaymentType.Normal, TransactionType.Purchase);
        }

        public Task<TransactionResponse> RefundAsync(RefundRequest refundRequest)
        {
            return PayAsync(refundRequest, PaymentType.Refund, TransactionType.Refund);
        }

        public async Task<TransactionResponse> VoidAsync(VoidRequest voidRequest)
        {
            eam.Log(LoggingLevel.Debug, "VoidAsync(): " + voidRequest);
            // The original transaction is named by the EFTTransactionId that ToTransactionResponse
            // copied from POIData into an earlier response. A void therefore needs that id from
            // the sale it cancels.
            var reversal = new ReversalRequest
            {
                OriginalPOITransaction = new OriginalPOITransaction { POITransactionID = new TransactionIdentification { TransactionID = voidRequest.OriginalIds.EFTTransactionId, TimeStamp = DateTime.UtcNow } },
                ReversalReason = ReversalReasonType.MerchantCancel
            };
            var reply = (ReversalResponse)await SendAsync(MessageCategoryType.Reversal, reversal);
            var response = new TransactionResponse(voidRequest) { TransactionType = TransactionType.Void };
            return ToTransactionResponse(response, reply.Response, reply.POIData, null, reply.PaymentReceipt);
        }

        /// <summary>
        /// Asks the terminal for the status of its last transaction and gives it as that transaction's
        /// response.
        /// </summary>
        public async Task<TransactionResponse> GetLastTransactionAsync()
        {
            eam.Log(LoggingLevel.Debug, "GetLastTransactionAsync()");
            // The status reply is checked under LastTransactionFailed. The repeated transaction
            // inside it is checked again under EFT_FAILED_PAYMENT by ToTransactionResponse, so a
            // refused last payment also throws.
            var status = (TransactionStatusResponse)await SendAsync(MessageCategoryType.TransactionStatus, new TransactionStatusRequest());
            Check(status.Response, EFTException.EFTErrorCode.LastTransactionFailed);
            var body = status.RepeatedMessageResponse.RepeatedResponseMessageBody;
            // A repeated reversal takes precedence; only when there is none is the repeated body
            // read as a payment.
            if (body.ReversalResponse != null)
            {
                var reversal = body.ReversalResponse;
                return ToTransactionResponse(new TransactionResponse { TransactionType = TransactionType.Void }, reversal.Response, reversal.POIData, null, reversal.PaymentReceipt);
            }
            var payment = body.PaymentResponse;
            // Only a refund payment type maps to Refund. A missing PaymentResult or any other type
            // is reported as Purchase.
            var response = new TransactionResponse { TransactionType = payment.PaymentResult?.PaymentType == PaymentType.Refund ? TransactionType.Refund : TransactionType.Purchase };
            // PayAsync sent request.TransactionId as the SaleTransactionID, so this recovers the
            // POS's own id for the last transaction.
            response.Ids.TransactionId = payment.SaleData?.SaleTransactionID?.TransactionID;
            return ToTransactionResponse(response, payment.Response, payment.POIData, payment.PaymentResult, payment.PaymentReceipt);
        }

        private async Task<TransactionResponse> PayAsync(BaseRequest request, PaymentType paymentType, TransactionType transactionType)
        {
            eam.Log(LoggingLevel.Debug, transactionType + ": " + request);
            // The amount is checked before anything is sent. A missing breakdown, a total of 0 or
            // a negative total is rejected with an argument exception naming TotalAmount.
            if (request.AmountBreakdown == null || request.AmountBreakdown.TotalAmount <= 0)
            {
                throw new EFTArgumentException(EFTException.EFTErrorCode.EFT_INVALID_REQUEST_PARAM, ParamName.TotalAmount, "Invalid TotalAmount");
            }
            var payment = new PaymentRequest
            {
                SaleData = new SaleData { SaleTransactionID = new TransactionIdentification { TransactionID = request.TransactionId, TimeStamp = DateTime.UtcNow } },
                PaymentTransaction = new PaymentTransaction { AmountsReq = new AmountsReq { Currency = request.AmountBreakdown.CurrencyCode.ToString(), RequestedAmount = request.AmountBreakdown.TotalAmount } },
                PaymentData = new PaymentData { PaymentType = paymentType }
            };
            var reply = (PaymentResponse)await SendAsync(MessageCategoryType.Payment, payment);
            var response = new TransactionResponse(request) { TransactionType = transactionType };
            return ToTransactionResponse(response, reply.Response, reply.POIData, reply.PaymentResult, reply.PaymentReceipt);
        }

        /// <summary>
        /// Sends one Terminal API request to the terminal named by the POIID setting; the service id is
        /// new for every request.
        /// </summary>
        private async Task<object> SendAsync(MessageCategoryType category, object payload)
        {
            var request = new SaleToPOIRequest
            {
                MessageHeader = new MessageHeader
                {
                    ProtocolVersion = "3.0",
                    MessageClass = MessageClassType.Service,
                    MessageCategory = category,
                    MessageType = MessageType.Request,
                    ServiceID = Guid.NewGuid().ToString("N").Substring(0, 10),
                    SaleID = SaleId,
                    POIID = eam.POIID
                },
                MessagePayload = payload
            };
            SaleToPOIResponse reply = await eam.Dal.ProcessTransactionAsync(request);
            // A null reply and a reply without payload are both treated as no answer. Callers cast
            // the payload to the response type they expect.
            if (reply?.MessagePayload == null)
            {
                eam.Log(LoggingLevel.Error, "No reply from Adyen to " + category);
                throw new EFTException(EFTException.EFTErrorCode.EFT_INVALID_RESPONSE, "No reply from Adyen");
            }
            return reply.MessagePayload;
        }

        private TransactionResponse ToTransactionResponse(TransactionResponse response, Response result, POIData poiData, PaymentResult paymentResult, PaymentReceipt[] receipts)
        {
            Check(result, EFTException.EFTErrorCode.EFT_FAILED_PAYMENT);
            response.AuthorizationStatus = AuthorizationStatus.Approved;
            response.ResultCode = ResultCode.Success;
            // These ids come from the terminal's POI transaction. When POIData or its id is
            // missing, the whole null-conditional chain yields null, including the timestamp.
            response.Ids.EFTTransactionId = poiData?.POITransactionID?.TransactionID;
            // The "o" format gives a round-trip ISO 8601 text of the terminal's timestamp.
            response.Ids.TransactionDateTime = poiData?.POITransactionID?.TimeStamp.ToString("o");
            if (paymentResult != null)
            {
                // The authorised amount replaces the requested one when Adyen returns it;
                // otherwise the total copied from the request stays.
                response.AmountBreakdown.TotalAmount = paymentResult.AmountsResp?.AuthorizedAmount ?? response.AmountBreakdown.TotalAmount;
                response.CardDetails.CardNumber = paymentResult.PaymentInstrumentData?.CardData?.MaskedPan;
                response.CardDetails.CardIssuer = paymentResult.PaymentInstrumentData?.CardData?.PaymentBrand;
            }
            // The cashier receipt becomes the merchant receipt. Both receipts are always set,
            // empty when no matching receipt came back.
            response.MerchantReceipt = ToReceipt(receipts, DocumentQualifierType.CashierReceipt, ReceiptType.Merchant);
            response.CustomerReceipt = ToReceipt(receipts, DocumentQualifierType.CustomerReceipt, ReceiptType.Customer);
            eam.Log(LoggingLevel.Information, "Response: " + response);
            return response;
        }

        /// <summary>
        /// A reply that is not a success is raised with its error condition and Adyen's reason.
        /// </summary>
        private void Check(Response result, EFTException.EFTErrorCode errorCode)
        {
            if (result.Result != ResultType.Success)
            {
                // AdditionalResponse is URL-encoded key/value text. Given condition Refusal and
                // "refusalReason=Insufficient%20funds", the message reads "Refusal: Insufficient
                // funds". When refusalReason is absent, the message value is used instead.
                var additional = HttpUtility.ParseQueryString(result.AdditionalResponse ?? string.Empty);
                string message = $"{result.ErrorCondition}: {additional["refusalReason"] ?? additional["message"]}";
                eam.Log(LoggingLevel.Error, "Adyen refused the request: " + message);
                throw new EFTException(errorCode, message);
            }
        }

        /// <summary>
        /// Each receipt line comes as "key=...&name=...&value=..."; the line printed is the name followed
        /// by the value.
        /// </summary>
        private static Receipt ToReceipt(PaymentReceipt[] receipts, DocumentQualifierType qualifier, ReceiptType receiptType)
        {
            var receipt = new Receipt(receiptType);
            // Only the first receipt with the wanted qualifier is used; a null receipts array
            // gives no lines.
            var found = receipts?.FirstOrDefault(r => r.DocumentQualifier == qualifier);
            foreach (var text in found?.OutputContent?.OutputText ?? new OutputText[0])
            {
                var fields = HttpUtility.ParseQueryString(text.Text);
                // For "key=x&name=Card&value=1234" the line is "Card 1234". A missing name leaves
                // " 1234", which Trim turns into "1234".
                receipt.Lines.Add(new ReceiptLine { Line = $"{fields["name"]} {fields["value"]}".Trim() });
            }
            return receipt;
        }
    }
}
