/*
 * Connects a Dalmero iSMP terminal to the POS's EFT, PED and report interfaces. Each operation
 * builds a Dalmero request string, sends it through the DAL of the EAManagementSwitch given to the
 * constructor, and turns the '&'-separated key=value reply into a domain response using
 * Response2Dict and GetDictionaryValue. Purchase and refund validate the amount first; on approval
 * they send a confirm message, and if that confirm fails the result becomes Declined. Void,
 * last-transaction and Z-report check the reply's MsgType before mapping any fields. Receipts
 * arrive as one string that splits into a merchant copy followed by customer copies, and reply
 * amounts are in hundredths.
 */
using MelveDex.Core;
using MelveDex.Domain.EFT;
using MelveDex.Domain.ExternalAccessoryManagement;
using System;
using System.Text;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Linq;
using MelveDex.Domain;
using MelveDex.Plugin.Dalmero.iSMP.Switch.DalmeroRequest;
using MelveDex.Plugin.Dalmero.iSMP.Switch.DalmeroResponse;
using BaseRequest = MelveDex.Domain.EFT.BaseRequest;
using MessageType = MelveDex.Plugin.Dalmero.iSMP.Switch.DalmeroRequest.MessageType;

namespace MelveDex.Plugin.Dalmero.iSMP.Switch
{
    /// <summary>
    /// EFT provider
    /// </summary>
    public abstract class EFTSwitch : IEFT, IPayFeatureFlag, IPED, IReport
    {
        /// <summary>
        /// Taken from the EAManagementSwitch in the constructor and used by every operation below,
        /// so it must be set before any of them runs.
        /// </summary>
        private readonly PluginLogger _pluginLogger;
        

        /// <summary>
        /// Is cashback from POS supported
        /// </summary>
        public bool IsCashbackFromPOS
        {
            get { return false; }
        }

        /// <summary>
        /// Is cashback on terminal supported
        /// </summary>
        public bool IsCashbackOnTerminal
        {
            get { return false; }
        }

        /// <summary>
        /// Is tip from POS supported
        /// </summary>
        public bool IsTipFromPOS
        {
            get { return false; }
        }

        /// <summary>
        /// Is tip on terminal supported
        /// </summary>
        public bool IsTipOnTerminal
        {
            get { return false; }
        }

        /// <summary>
        /// Surcharge and tax can't come from the POS: the purchase request built in
        /// ConstructRawPaymentRequest carries only message type, amount and currency.
        /// </summary>
        public bool IsSurchargeFromPOS
        {
            get { return false; }
        }

        public bool IsTaxFromPOS
        {
            get { return false; }
        }

        /// <summary>
        /// Is manual entry supported
        /// </summary>
        public bool IsManualEntryFromPOS
        {
            // The purchase request has no card-number field, so no card data entered at the POS
            // can reach the terminal.
            get { return false; }
        }

        /// <summary>
        /// Is MOTO supported
        /// </summary>
        public bool IsMOTOFromPOS
        {
            get { return false; }
        }

        /// <summary>
        /// Is token present in response
        /// </summary>
        public bool IsTokenInResponse
        {
            get { return false; }
        }

        /// <summary>
        /// Is token eft
        /// </summary>
        public bool IsTokenEFT
        {
            get { return false; }
        }

        /// <summary>
        /// Is referenced refund supported
        /// </summary>
        public bool IsReferencedRefund
        {
            // RefundAsync sends only amount and currency, with no id of an earlier sale, so every
            // refund it sends is standalone.
            get { return false; }
        }

        /// <summary>
        /// Is standalone refund supported
        /// </summary>
        public bool IsStandaloneRefund
        {
            get { return true; }
        }

        /// <summary>
        /// Is product level blocking supported
        /// </summary>
        public bool IsProductLevelBlocking
        {
            get { return false; }
        }

        /// <summary>
        /// Is void any supported
        /// </summary>
        public bool IsVoidAny
        {
            get { return false; }
        }

        /// <summary>
        /// Is voucher supported
        /// </summary>
        public bool IsVoucher
        {
            get { return false; }
        }

        /// <summary>
        /// Is receipt present in response
        /// </summary>
        public bool IsReceiptInResponse
        {
            // True because the reply's Receipt field is split by GetReceipts into merchant and
            // customer copies and attached to the response.
            get { return true; }
        }

        /// <summary>
        /// Is void handled as refund
        /// </summary>
        public bool IsVoidHandledAsRefund
        {
            get { return false; }
        }

        /// <summary>
        /// Is force flag possible
        /// </summary>
        public bool IsForceFlagPossible
        {
            get { return false; }
        }

        /// <summary>
        /// Is installments from POS supported
        /// </summary>
        public bool IsInstallmentFromPOS
        {
            get { return false; }
        }

        /// <summary>
        /// Is installments from PED supported 
        /// </summary>
        public bool IsInstallmentFromPED
        {
            get { return false; }
        }

        /// <summary>
        /// EAM
        /// </summary>
        protected EAManagementSwitch eam;

        /// <summary>
        /// Notifications of process updates
        /// </summary>
        public event EFTProgressUpdate ProgressUpdate;

        /// <summary>
        /// Accepts only an EAManagementSwitch, because the class needs its Dal and PluginLogger.
        /// Any other IEAManagement, including null (for which the type test is false), ends in
        /// EAException NotSupported.
        /// </summary>
        public EFTSwitch(IEAManagement eam)
        {

            if (eam is EAManagementSwitch)
            {
                this.eam = eam as EAManagementSwitch;
                this._pluginLogger = this.eam.PluginLogger;
            }
            else
            {
                _pluginLogger?.Log(LoggingLevel.Error, "Unknown EA management");
                throw new EAException(EAException.EAErrorCode.NotSupported, "Unknown EA management");
            }
        }

        /// <summary>
        /// Performs purchase operation, using request supplied as a parameter
        /// </summary>
        /// <param name="purchaseRequest"></param>
        /// <returns></returns>
        public async Task<TransactionResponse> PurchaseAsync(PurchaseRequest purchaseRequest)
        {
            // Order matters: validate, send, parse, and only for an approved reply send the
            // confirm message. A non-0110 reply throws inside ProcessPaymentResponse, so it is
            // never confirmed.
            _pluginLogger.Log(LoggingLevel.Verbose, "PurchaseAsync()");
            try
            {
                VerifyRequestData(purchaseRequest);
                string rawPaymentRequest = ConstructRawPaymentRequest(purchaseRequest);
                // Awaits the terminal's complete reply string for the serialized Purchase request.
                string rawPaymentResponse = await this.eam.Dal.ProcessTransactionAsync(rawPaymentRequest, _pluginLogger);
                TransactionResponse response = ProcessPaymentResponse(rawPaymentResponse, purchaseRequest);
                // If SendConfirmMessageAsync returns false, the approval is downgraded to
                // Declined. The caller then sees a decline even though the authorization reply
                // carried Approved=1.
                if (response.AuthorizationStatus == AuthorizationStatus.Approved)
                {
                    if (!await SendConfirmMessageAsync())
                    {
                        _pluginLogger.Log(LoggingLevel.Warning, $"Confirming failed so status is changed to Declined");
                        response.AuthorizationStatus = AuthorizationStatus.Declined;
                    }
                }
                _pluginLogger.Log(LoggingLevel.Debug, "Payment response: " + response);
                // Receipt properties stay unset when the reply had no receipt copies, hence the
                // null checks before joining their lines.
                if (response.CustomerReceipt != null)
                    _pluginLogger.Log(LoggingLevel.Debug, response.CustomerReceipt + "\r\n" + string.Join("\r\n", response.CustomerReceipt.Lines));
                if (response.MerchantReceipt != null)
                    _pluginLogger.Log(LoggingLevel.Debug, response.MerchantReceipt + "\r\n" + string.Join("\r\n", response.MerchantReceipt.Lines));
                return response;
            }
            catch (EngineException e)
            {
                // EngineException is rethrown unchanged with its stack trace kept.
                _pluginLogger.Log(LoggingLevel.Error, "Exception in purchase (" + e.Message + ")");
                throw;
            }
            catch (ArgumentException e)
            {
                // This catch covers the ArgumentOutOfRangeException from VerifyRequestData and the
                // currency mismatch raised by HandleErrorMessages; both reach the caller as
                // PaymentInvalidRequest.
                _pluginLogger.Log(LoggingLevel.Error, "ArgumentException in purchase (" + e.Message + ")");
                throw new EFTException(EFTException.EFTErrorCode.PaymentInvalidRequest, e.Message, e);
            }
            catch (Exception e)
            {
                // Any other exception is wrapped as GeneralEFTProviderError, with the original
                // kept as the inner exception.
                _pluginLogger.Log(LoggingLevel.Error, "Exception in purchase (" + e.Message + ")");
                throw new EFTException(EFTException.EFTErrorCode.GeneralEFTProviderError, e.Message, e);
            }
        }

        /// <summary>
        /// Performs refund operation, using request supplied as a parameter
        /// </summary>
        /// <param name="refundRequest"></param>
        /// <returns></returns>
        public async Task<TransactionResponse> RefundAsync(RefundRequest refundRequest)
        {
            _pluginLogger.Log(LoggingLevel.Verbose, "RefundAsync()");
            try
            {
                // Refunds pass the same checks as a sale: the amount must be non-zero, positive,
                // whole and below 21474836.
                VerifyRequestData(refundRequest);
                // Uses the same request type as a purchase; only MsgType differs, and no card or
                // original transaction id is included.
                string rawPaymentRequest = new DalmeroRequest.BaseRequest
                {
                    MsgType = MessageType.Refund,
                    TransAmount = refundRequest.AmountBreakdown.TotalAmount,
                    TransactionCurrency = refundRequest.AmountBreakdown.CurrencyCode,
                }.ToString();
                string rawPaymentResponse = await this.eam.dal.ProcessTransactionAsync(rawPaymentRequest, _pluginLogger);
                // ProcessRefundResponse expects MsgType 0210 where a purchase expects 0110.
                TransactionResponse refundResponse = ProcessRefundResponse(rawPaymentResponse, refundRequest);
                // A refund gets the same confirm step as a purchase, and a failed confirm turns it
                // into Declined.
                if (refundResponse.AuthorizationStatus == AuthorizationStatus.Approved)
                {
                    if (!await SendConfirmMessageAsync())
                    {
                        refundResponse.AuthorizationStatus = AuthorizationStatus.Declined;
                    }
                }
                // Logs the raw reply string here, where PurchaseAsync logs the parsed response
                // object.
                _pluginLogger.Log(LoggingLevel.Debug, "Refund response: " + rawPaymentResponse);
                if (refundResponse.CustomerReceipt != null)
                    _pluginLogger.Log(LoggingLevel.Debug, refundResponse.CustomerReceipt + "\r\n" + string.Join("\r\n", refundResponse.CustomerReceipt.Lines));
                if (refundResponse.MerchantReceipt != null)
                    _pluginLogger.Log(LoggingLevel.Debug, refundResponse.MerchantReceipt + "\r\n" + string.Join("\r\n", refundResponse.MerchantReceipt.Lines));
                return refundResponse;
            }
            catch (EngineException e)
            {
                _pluginLogger.Log(LoggingLevel.Error, "Exception in refund (" + e.Message + ")");
                throw;
            }
            catch (ArgumentException e)
            {
                _pluginLogger.Log(LoggingLevel.Error, "ArgumentException in refund (" + e.Message + ")");
                throw new EFTException(EFTException.EFTErrorCode.PaymentInvalidRequest, e.Message, e);
            }
            catch (Exception e)
            {
                _pluginLogger.Log(LoggingLevel.Error, "Exception in refund (" + e.Message + ")");
                throw new EFTException(EFTException.EFTErrorCode.GeneralEFTProviderError, e.Message, e);
            }
        }

        /// <summary>
        /// Performs void operation, using request supplied as a parameter
        /// </summary>
        /// <param name="voidRequest"></param>
        /// <returns></returns>
        public async Task<TransactionResponse> VoidAsync(VoidRequest voidRequest)
        {
            _pluginLogger.Log(LoggingLevel.Verbose, "VoidAsync()");
            try
            {
                // A void is held to the same amount rules as a sale, so the breakdown must carry
                // the original non-zero whole total.
                VerifyRequestData(voidRequest);
                // MsgID is the original's EFTTransactionId, which DictToPaymentResponse fills from
                // the sale reply's MsgID. CardNumberShort is null when the request has no card
                // details.
                string rawVoidRequest = new ReversalRequest
                {
                    MsgType = MessageType.Reversal,
                    TransAmount = voidRequest.AmountBreakdown.TotalAmount,
                    CardNumberShort = voidRequest.CardDetails?.CardNumber,
                    MsgID = voidRequest.OriginalIds.EFTTransactionId
                }.ToString();
                string rawVoidResponse = await this.eam.dal.ProcessTransactionAsync(rawVoidRequest, _pluginLogger);
                // Unlike purchase and refund, no confirm message is sent after an approved
                // reversal.
                TransactionResponse response = ProcessVoidResponse(rawVoidResponse, voidRequest);
                _pluginLogger.Log(LoggingLevel.Debug, "Payment response: " + rawVoidResponse);
                if (response.CustomerReceipt != null)
                    _pluginLogger.Log(LoggingLevel.Debug, response.CustomerReceipt + "\r\n" + string.Join("\r\n", response.CustomerReceipt.Lines));
                if (response.MerchantReceipt != null)
                    _pluginLogger.Log(LoggingLevel.Debug, response.MerchantReceipt + "\r\n" + string.Join("\r\n", response.MerchantReceipt.Lines));
                return response;
            }
            catch (EngineException e)
            {
                _pluginLogger.Log(LoggingLevel.Error, "Exception in void(" + e.Message + ")");
                throw;
            }
            catch (ArgumentException e)
            {
                _pluginLogger.Log(LoggingLevel.Error, "ArgumentException in refund (" + e.Message + ")");
                throw new EFTException(EFTException.EFTErrorCode.PaymentInvalidRequest, e.Message, e);
            }
            catch (Exception e)
            {
                _pluginLogger.Log(LoggingLevel.Error, "Exception in void(" + e.Message + ")");
                throw new EFTException(EFTException.EFTErrorCode.GeneralEFTProviderError, e.Message, e);
            }
        }

        /// <summary>
        /// Gets last transaction
        /// </summary>
        /// <returns></returns>
        public async Task<TransactionResponse> GetLastTransactionAsync()
        {
            // Rebuilds a TransactionResponse from the text of the terminal's last receipt, not
            // from the fields of an authorization reply.
            _pluginLogger.Log(LoggingLevel.Verbose, "GetLastTransactionAsync()");

            // The request is built outside the try, so a failure while building it is not wrapped
            // in EFTException.
            string rawGetLastTransactionRequest = new ReceiptRequest
            {
                MsgType = MessageType.Management,
                MsgCode = MessageCode.LastReceipt
            }.ToString();

            try
            {
                // A reply whose MsgType isn't 0810 throws inside ProcessLastTransResponse and is
                // rewrapped by the catch below.
                string rawGetLastTransactionResponse = await this.eam.dal.ProcessTransactionAsync(rawGetLastTransactionRequest, _pluginLogger);
                return ProcessLastTransResponse(rawGetLastTransactionResponse);
            }
            catch (EngineException e)
            {
                _pluginLogger.Log(LoggingLevel.Error, "Exception in get transaction(" + e.Message + ")");
                throw;
            }
            catch (Exception e)
            {
                _pluginLogger.Log(LoggingLevel.Error, "Exception in get transaction(" + e.Message + ")");
                throw new EFTException(EFTException.EFTErrorCode.GeneralEFTProviderError, e.Message, e);
            }
        }

        /// <summary>
        /// Gets last transaction in raw data form
        /// </summary>
        /// <returns></returns>
        public async Task<string> GetLastRawTransactionDataAsync()
        {
            // Sends the same LastReceipt request as GetLastTransactionAsync but returns the reply
            // unparsed, so the caller sees every key=value pair.
            _pluginLogger.Log(LoggingLevel.Verbose, "GetLastRawTransactionDataAsync()");

            string rawGetLastTransactionRequest = new ReceiptRequest
            {
                MsgType = MessageType.Management,
                MsgCode = MessageCode.LastReceipt
            }.ToString();

            try
            {
                string rawGetLastTransactionResponse = await this.eam.dal.ProcessTransactionAsync(rawGetLastTransactionRequest, _pluginLogger);
                return rawGetLastTransactionResponse;
            }
            catch (EngineException e)
            {
                _pluginLogger.Log(LoggingLevel.Error, "Exception in get transaction(" + e.Message + ")");
                throw;
            }
            catch (Exception e)
            {
                _pluginLogger.Log(LoggingLevel.Error, "Exception in get transaction(" + e.Message + ")");
                throw new EFTException(EFTException.EFTErrorCode.GeneralEFTProviderError, e.Message, e);
            }
        }

        /// <summary>
        /// Performs Z-report operation
        /// </summary>
        /// <returns></returns>
        public async Task<ReportResponse> ZReportAsync()
        {
            // The request sets PosPrint to "1"; the reply's TotalList holds the card and summary
            // records.
            _pluginLogger.Log(LoggingLevel.Verbose, "GetZReportAsync()");
            BatchRequest zReportRequest = new BatchRequest
            {
                MsgType = MessageType.Management,
                MsgCode = MessageCode.ZReport,
                PosPrint = "1"
            };

            try
            {
                string rawZReportReportResponse = await eam.dal.ProcessTransactionAsync(zReportRequest.ToString(), _pluginLogger);
                // Parsing runs on the thread pool via Task.Run. The result is null when the reply
                // has no TotalList.
                return await Task.Run(() => ProcessZReport(rawZReportReportResponse));
            }
            catch (EngineException e)
            {
                _pluginLogger.Log(LoggingLevel.Error, "Exception in Z report function(" + e.Message + ")");
                throw;
            }
            catch (Exception e)
            {
                _pluginLogger.Log(LoggingLevel.Error, "Exception in Z report function(" + e.Message + ")");
                throw new EFTException(EFTException.EFTErrorCode.GeneralEFTProviderError, e.Message, e);
            }
        }

        /// <summary>
        /// Performs X-report operation
        /// </summary>
        /// <returns></returns>
        public Task<ReportResponse> XReportAsync()
        {
            // The method isn't async, so the EFTException is thrown at call time rather than
            // stored in a returned Task.
            throw new EFTException(EFTException.EFTErrorCode.EFTDeviceOperationFailed, "Dalmero can't do X-report, only Z-report is supported.");
        }

        /// <summary>
        /// Notifies of progress updates
        /// </summary>
        /// <param name="message"></param>
        private void PublishProgressUpdate(string message)
        {
            // Raises ProgressUpdate only when a handler is attached; with no subscribers, nothing
            // happens.
            this.ProgressUpdate?.Invoke(message);
        }

        /// <summary>
        /// Checks connection status of the engine, throws exception if not possible
        /// </summary>
        /// <returns></returns>
        private async Task CheckConnection()
        {
            // When the link isn't Connected, runs InitAsync, waits a fixed three seconds and
            // checks once more. A second failure throws EAException Disconnected, and no further
            // retry is made.
            _pluginLogger.Log(LoggingLevel.Verbose, "EFT.CheckConnection");
            ConnectionStatus initStatus = await this.eam.GetConnectionStatusAsync();
            if (initStatus != ConnectionStatus.Connected)
            {
                await this.eam.InitAsync();
                // Gives InitAsync's connection time to come up before the second status check.
                await Task.Delay(3000);
                ConnectionStatus connectionStatus = await this.eam.GetConnectionStatusAsync();
                if (connectionStatus != ConnectionStatus.Connected)
                {
                    _pluginLogger.Log(LoggingLevel.Error, "Failed to connect");
                    throw new EAException(EAException.EAErrorCode.Disconnected, "Failed to connect");
                }
            }
        }


        /// <summary>
        /// Verifies if request data is correct
        /// Throws exception if it is not
        /// </summary>
        /// <param name="request"></param>
        private void VerifyRequestData(BaseRequest request)
        {
            // Rejects a missing breakdown and a zero total here, before VerifyAmount, because
            // VerifyAmount on its own lets zero through.
            _pluginLogger.Log(LoggingLevel.Verbose, "EFT.VerifyRequestData");
            if (request.AmountBreakdown == null)
            {
                _pluginLogger.Log(LoggingLevel.Error, "AmountBreakdown, needs to have a value");
                throw new ArgumentOutOfRangeException("AmountBreakdown", "AmountBreakdown", "Needs to have a value");
            }

            // Zero is compared exactly; 0.00m equals 0M, so it is rejected as well.
            if (request.AmountBreakdown.TotalAmount == 0M)
            {
                _pluginLogger.Log(LoggingLevel.Error, "TotalAmount, amount can't be equal to 0");
                throw new ArgumentOutOfRangeException("TotalAmount", "TotalAmount", "Amount can't be equal to 0");
            }

            VerifyAmount(request.AmountBreakdown.TotalAmount, "Total amount");

        }

        /// <summary>
        /// Verifies if amount breakdown data is correct
        /// Throws exception if it is not
        /// </summary>
        /// <param name="amount"></param>
        /// <param name="paramName"></param>
        private void VerifyAmount(decimal amount, string paramName)
        {
            // Zero returns without error. Otherwise negatives throw, as do amounts of 21474836 or
            // more and amounts with any fractional part. For example, -1 and 21474836 throw, while
            // 21474835 passes.
            if (amount == 0)
            {
                return;
            }

            if (amount < 0)
            {
                _pluginLogger.Log(LoggingLevel.Error, "Amount can't be less than zero");
                throw new ArgumentOutOfRangeException(paramName, amount, "Amount can't be less than zero.");
            }

            // The limit is exclusive: 21474835.00 is accepted, 21474836 is not.
            if (amount >= 21474836)
            {
                _pluginLogger.Log(LoggingLevel.Error, "Amount has to be less than " + 21474836);
                throw new ArgumentOutOfRangeException(paramName, amount, "Amount has to be less than " + 21474836);
            }

            // Only a fractional part is rejected: 150m and 150.00m pass, 150.50m throws.
            if (amount != decimal.Truncate(amount))
            {
                _pluginLogger.Log(LoggingLevel.Error, "Dalmero does not support decimals");
                throw new ArgumentOutOfRangeException(paramName, amount, "Dalmero does not support decimals.");
            }
        }

        /// <summary>
        /// Processes payment response received from Engine
        /// </summary>
        /// <param name="rawResponse"></param>
        /// <returns></returns>
        private TransactionResponse ProcessPaymentResponse(string rawResponse, PurchaseRequest purchaseRequest)
        {
            // Any MsgType other than 0110 goes to HandleErrorMessages, which always throws, so the
            // mapping below runs only for a 0110 reply.
            _pluginLogger.Log(LoggingLevel.Verbose, "EFT.ProcessPaymentResponse");
            var response = Response2Dict(rawResponse);
            if (!GetDictionaryValue(response, "MsgType").Equals("0110"))
                HandleErrorMessages(response, purchaseRequest);

            TransactionResponse paymentResponse = DictToPaymentResponse(new TransactionResponse(purchaseRequest), response);
            // Writes the POS's own TransactionId onto the response, so the caller gets back the id
            // it sent.
            paymentResponse.Ids.TransactionId = purchaseRequest.TransactionId;
            return paymentResponse;
        }

        /// <summary>
        /// Processes refund response received from Engine
        /// </summary>
        /// <param name="rawResponse"></param>
        /// <returns></returns>
        private TransactionResponse ProcessRefundResponse(string rawResponse, RefundRequest refundRequest)
        {
            _pluginLogger.Log(LoggingLevel.Verbose, "EFT.ProcessRefundResponse");
            var response = Response2Dict(rawResponse);
            if (!GetDictionaryValue(response, "MsgType").Equals("0210"))
                HandleErrorMessages(response, refundRequest);

            TransactionResponse refundResponse = DictToRefundResponse(new TransactionResponse(refundRequest), response);
            refundResponse.Ids.TransactionId = refundRequest.TransactionId;
            return refundResponse;
        }

        /// <summary>
        /// Processes void response received from Engine
        /// </summary>
        /// <param name="rawResponse"></param>
        /// <returns></returns>
        private TransactionResponse ProcessVoidResponse(string rawResponse, VoidRequest voidRequest)
        {
            _pluginLogger.Log(LoggingLevel.Verbose, "EFT.ProcessVoidResponse");
            // Unlike purchase and refund, an unexpected MsgType bypasses HandleErrorMessages. Even
            // a currency error is raised as EFTException PaymentFailed carrying the ResponseCode
            // text.
            Dictionary<string, string> response = Response2Dict(rawResponse);
            string messageType = GetDictionaryValue(response, "MsgType");
            if (!messageType.Equals("0410"))
            {
                string responseCode = GetDictionaryValue(response, "ResponseCode");
                _pluginLogger.Log(LoggingLevel.Error, $"Error: expecting 0410 but received {messageType}: Message={responseCode}");
                throw new EFTException(EFTException.EFTErrorCode.PaymentFailed, responseCode);
            }

            TransactionResponse voidResponse = DictToVoidResponse(new TransactionResponse(voidRequest), response);
            voidResponse.Ids.TransactionId = voidRequest.TransactionId;
            return voidResponse;
        }

        /// <summary>
        /// Processes last trans response received from Engine
        /// </summary>
        /// <param name="rawResponse"></param>
        /// <returns></returns>
        private TransactionResponse ProcessLastTransResponse(string rawResponse)
        {
            _pluginLogger.Log(LoggingLevel.Verbose, "EFT.ProcessLastTransResponse");
            // Expects MsgType 0810. Receipts are split with type NoTransaction and both mandatory
            // flags false, because no transaction response exists yet to pass to ReceiptService.
            Dictionary<string, string> response = Response2Dict(rawResponse);
            string messageType = GetDictionaryValue(response, "MsgType");
            if (!messageType.Equals("0810"))
            {
                string responseCode = GetDictionaryValue(response, "ResponseCode");
                _pluginLogger.Log(LoggingLevel.Error, $"Error: expecting 0810 but received {messageType}: Message={responseCode}");
                throw new EFTException(EFTException.EFTErrorCode.PaymentFailed, responseCode);
            }

            string raw_receiptString = GetDictionaryValue(response, "Receipt");
            if (raw_receiptString != null && raw_receiptString.Length > 0)
            {
                List<Receipt> receipts = GetReceipts(raw_receiptString, TransactionType.NoTransaction, false, false);
                TransactionResponse transactionResponse = new TransactionResponse();
                if (receipts != null && receipts.Count > 0)
                {
                    // Transaction data is parsed from the first receipt, which GetReceipts always
                    // makes the merchant copy. All copies are then attached; if several customer
                    // copies exist, the last one is kept. AuthorizationStatus is left unset.
                    transactionResponse = ParseReceiptForResponse(receipts[0]);
                    foreach (Receipt receipt in receipts)
                    {
                        if (receipt.ReceiptType.Equals(ReceiptType.Customer))
                        {
                            transactionResponse.CustomerReceipt = receipt;
                        }
                        else
                        {
                            transactionResponse.MerchantReceipt = receipt;
                        }
                    }
                }
                return transactionResponse;

            }

            // A reply with an empty or missing Receipt field yields an empty TransactionResponse
            // rather than an error.
            return new TransactionResponse();
        }

        /// <summary>
        /// Processes Z report response received from Engine
        /// </summary>
        /// <param name="rawResponse"></param>
        /// <returns></returns>
        private ReportResponse ProcessZReport(string rawResponse)
        {
            // Expects MsgType 0810. TotalList holds records separated by "//", with fields
            // separated by "/" and amounts in hundredths.
            _pluginLogger.Log(LoggingLevel.Verbose, "ProcessZReport()");
            Dictionary<string, string> response = Response2Dict(rawResponse);
            string messageType = GetDictionaryValue(response, "MsgType");
            if (!messageType.Equals("0810"))
            {
                string responseCode = GetDictionaryValue(response, "ResponseCode");
                _pluginLogger.Log(LoggingLevel.Error, $"Error: expecting 0810 but received {messageType}: Message={responseCode}");
                throw new EFTException(EFTException.EFTErrorCode.PaymentFailed, responseCode);
            }

            var rawZReport = GetDictionaryValue(response, "TotalList");
            // A missing or empty TotalList logs the whole raw reply and returns null instead of an
            // empty report.
            if (string.IsNullOrEmpty(rawZReport))
            {
                _pluginLogger.Log(LoggingLevel.Information, rawResponse);
                return null;
            }

            Batch batch = new Batch
            {
                CardList = new List<Batch.Card>(),
                SummaryList = new List<Batch.Summary>()
            };
            foreach (string data in rawZReport.Split(new[] { "//" }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] itemData = data.Split(new[] { "/" }, StringSplitOptions.RemoveEmptyEntries);
                // A record whose first field is "samtals" (case-insensitive) holds summary groups;
                // any other record describes one card type.
                if (itemData[0].ToLower().Equals("samtals"))
                {
                    for (int i = 0; i < itemData.Length; i++)
                    {
                        // Together with the loop's own i++, each pass moves four fields, so groups
                        // start at indexes 1, 5, 9 and so on. For example,
                        // "samtals/A/2/500/x/B/0/0/x/samtals/3/500" gives A with count 2 and 5.00,
                        // B with count 0 and 0, then the closing samtals group with count 3 and
                        // 5.00. The fourth field of each group is never read.
                        i++;
                        // The inner "samtals" marks the final group; it is added with its own
                        // count and total, and the record's parsing stops.
                        if (itemData[i].ToLower().Equals("samtals"))
                        {
                            batch.SummaryList.Add(new Batch.Summary
                            {
                                TransferType = itemData[i++],
                                Count = Convert.ToInt32(itemData[i++]),
                                TotalAmount = Convert.ToDecimal(itemData[i++]) / 100
                            });
                            break;
                        }

                        // A group whose count is 0 gets a zero total, and its amount field is not
                        // parsed.
                        if (Convert.ToInt32(itemData[i + 1]) > 0)
                        {
                            batch.SummaryList.Add(new Batch.Summary()
                            {
                                TransferType = itemData[i++],
                                Count = Convert.ToInt32(itemData[i++]),
                                TotalAmount = Convert.ToDecimal(itemData[i]) / 100
                            });
                        }
                        else
                        {
                            batch.SummaryList.Add(new Batch.Summary()
                            {
                                TransferType = itemData[i++],
                                Count = Convert.ToInt32(itemData[i++]),
                                TotalAmount = decimal.Zero
                            });
                        }
                    }
                }
                else
                {
                    // Card record layout: field 0 is the card type, 1 the transfer type, 2 the
                    // count and 3 the total in hundredths. For example, "CardA/Sale/3/12000" gives
                    // count 3 and 120.00.
                    batch.CardList.Add(new Batch.Card
                    {
                        CardType = itemData[0],
                        TransferType = itemData[1],
                        Count = Convert.ToInt32(itemData[2]),
                        TotalAmount = Convert.ToDecimal(itemData[3]) / 100
                    });

                    // A record with more than five fields holds a second transfer type for the
                    // same card at fields 5, 6 and 7; field 4 is skipped.
                    if (itemData.Length > 5)
                    {
                        batch.CardList.Add(new Batch.Card
                        {
                            CardType = itemData[0],
                            TransferType = itemData[5],
                            Count = Convert.ToInt32(itemData[6]),
                            TotalAmount = Convert.ToDecimal(itemData[7]) / 100
                        });
                    }
                }
            }


            ReportResponse reportResponse = new ReportResponse();
            // The report comes back as one Batch receipt: all card lines first, then all summary
            // lines, each taken from the item's ToString and also logged.
            reportResponse.Receipt = new Receipt(ReceiptType.Batch);
            foreach (Batch.Card item in batch.CardList)
            {
                var receiptLine = new ReceiptLine {Line = item.ToString()};
                reportResponse.Receipt.Lines.Add(receiptLine);
                _pluginLogger.Log(LoggingLevel.Information, item.ToString());
            }

            foreach (Batch.Summary item in batch.SummaryList)
            {
                var receiptLine = new ReceiptLine {Line = item.ToString()};
                reportResponse.Receipt.Lines.Add(receiptLine);
                _pluginLogger.Log(LoggingLevel.Information, item.ToString());
            }

            return reportResponse;
        }

        /// <summary>
        /// Converts raw response from Engine to dictionary object
        /// </summary>
        /// <param name="rawResponse"></param>
        /// <returns></returns>
        private Dictionary<string, string> Response2Dict(string rawResponse)
        {
            // Splits on '&' and then on '='. For example, "MsgType=0110&Approved=1" gives two
            // entries.
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            foreach (string responseData in rawResponse.Split('&'))
            {
                // An empty or whitespace segment stops parsing entirely. A trailing '&' is
                // harmless, but in "A=1&&B=2" the pair B is dropped.
                if (string.IsNullOrWhiteSpace(responseData))
                {
                    break;
                }
                string[] parts = responseData.Split('=');

                try
                {
                    // A value that itself contains '=', such as receipt text, is rejoined with
                    // '='. For example, "Receipt=a=b" maps Receipt to "a=b".
                    if (parts.Length > 2)
                    {
                        string value = string.Empty;
                        foreach (string part in parts)
                        {
                            if (!part.Equals(parts[0]))
                            {
                                value = value + (value.Length > 0 ? "=" : string.Empty) + part;
                            }
                        }
                        dictionary.Add(parts[0], value);
                    }
                    else
                    {
                        // A segment without '=' makes parts[1] throw, and a repeated key makes Add
                        // throw. Both are caught, logged as warnings and skipped, so the first
                        // value of a duplicate key is kept.
                        dictionary.Add(parts[0], parts[1]);
                    }
                }
                catch
                {
                    this._pluginLogger.Log(LoggingLevel.Warning, "Could not get pair from \"" + responseData + "\" to a dict");
                }

            }
            return dictionary;
        }

        private TransactionResponse DictToPaymentResponse(TransactionResponse pr, Dictionary<string, string> response)
        {
            // MsgID becomes EFTTransactionId, which VoidAsync later sends back as the MsgID of the
            // reversal.
            pr.Ids.EFTTransactionId = GetDictionaryValue(response, "MsgID");
            // Only the exact value "1" counts as approval; any other value, or a missing key,
            // gives Declined.
            if (GetDictionaryValue(response, "Approved") == "1")
            {
                pr.AuthorizationStatus = AuthorizationStatus.Approved;
            }
            else
            {
                pr.AuthorizationStatus = AuthorizationStatus.Declined;
            }
            // Success is set even for a decline, because this method runs only after the reply's
            // MsgType matched.
            pr.ResultCode = ResultCode.Success;
            pr.AmountBreakdown = CreateAmountBreakdown(response);
            pr.EftMessage = GetDictionaryValue(response, "ResponseText");
            // Fixed to Online_PIN; nothing in the reply is read for it.
            pr.VerificationMethod = EFTVerificationMethod.Online_PIN;
            pr.TransactionType = TransactionType.PurchaseResponse;
            pr.CardDetails.CardNumber = GetDictionaryValue(response, "CardNumber");
            pr.TenderType = Dalmero.iSMP.Switch.DalmeroResponse.CardType.GetCardTenderType(GetDictionaryValue(response, "AuthAgt"));
            string raw_receiptString = GetDictionaryValue(response, "Receipt");
            // ReceiptService is asked about mandatory printing only after status, amounts and type
            // are set on pr, so whatever it reads from pr is already filled in.
            List<Receipt> receipts = GetReceipts(raw_receiptString, TransactionType.PurchaseResponse, ReceiptService.CheckIfMandatoryToPrintMerchantReceipt(pr), ReceiptService.CheckIfMandatoryToPrintCustomerReceipt(pr));
            if (receipts != null)
            {
                // The first copy is the merchant receipt and later copies are customer receipts;
                // with more than one customer copy, the last one is kept.
                foreach (Receipt receipt in receipts)
                {
                    if (receipt.ReceiptType.Equals(ReceiptType.Customer))
                    {
                        pr.CustomerReceipt = receipt;
                    }
                    else
                    {
                        pr.MerchantReceipt = receipt;
                    }
                }
            }
            return pr;
        }

        private TransactionResponse DictToRefundResponse(TransactionResponse rr, Dictionary<string, string> response)
        {
            // Same mapping as DictToPaymentResponse, differing only in TransactionType
            // RefundResponse and the type passed to GetReceipts.
            rr.Ids.EFTTransactionId = GetDictionaryValue(response, "MsgID");
            if (GetDictionaryValue(response, "Approved") == "1")
            {
                rr.AuthorizationStatus = AuthorizationStatus.Approved;
            }
            else
            {
                rr.AuthorizationStatus = AuthorizationStatus.Declined;
            }
            rr.ResultCode = ResultCode.Success;
            rr.AmountBreakdown = CreateAmountBreakdown(response);
            rr.EftMessage = GetDictionaryValue(response, "ResponseText");
            rr.VerificationMethod = EFTVerificationMethod.Online_PIN;
            rr.TransactionType = TransactionType.RefundResponse;
            rr.CardDetails.CardNumber = GetDictionaryValue(response, "CardNumber");
            rr.TenderType = Dalmero.iSMP.Switch.DalmeroResponse.CardType.GetCardTenderType(GetDictionaryValue(response, "AuthAgt"));
            string raw_receiptString = GetDictionaryValue(response, "Receipt");
            List<Receipt> receipts = GetReceipts(raw_receiptString, TransactionType.RefundResponse, ReceiptService.CheckIfMandatoryToPrintMerchantReceipt(rr), ReceiptService.CheckIfMandatoryToPrintCustomerReceipt(rr));
            if (receipts != null)
            {
                foreach (Receipt receipt in receipts)
                {
                    if (receipt.ReceiptType.Equals(ReceiptType.Customer))
                    {
                        rr.CustomerReceipt = receipt;
                    }
                    else
                    {
                        rr.MerchantReceipt = receipt;
                    }
                }
            }
            return rr;
        }

        private TransactionResponse DictToVoidResponse(TransactionResponse vr, Dictionary<string, string> response)
        {
            // Like the payment mapping, but it sets no card number or verification method and
            // marks the response ReversalResponse.
            if (GetDictionaryValue(response, "Approved") == "1")
            {
                vr.AuthorizationStatus = AuthorizationStatus.Approved;
            }
            else
            {
                vr.AuthorizationStatus = AuthorizationStatus.Declined;
            }
            vr.Ids.EFTTransactionId = GetDictionaryValue(response, "MsgID");
            vr.AmountBreakdown = CreateAmountBreakdown(response);
            vr.ResultCode = ResultCode.Success;
            vr.TransactionType = TransactionType.ReversalResponse;
            vr.EftMessage = GetDictionaryValue(response, "ResponseText");
            vr.TenderType = Dalmero.iSMP.Switch.DalmeroResponse.CardType.GetCardTenderType(GetDictionaryValue(response, "AuthAgt"));
            string raw_receiptString = GetDictionaryValue(response, "Receipt");
            List<Receipt> receipts = GetReceipts(raw_receiptString, TransactionType.ReversalResponse, ReceiptService.CheckIfMandatoryToPrintMerchantReceipt(vr), ReceiptService.CheckIfMandatoryToPrintCustomerReceipt(vr));
            if (receipts != null)
            {
                foreach (Receipt receipt in receipts)
                {
                    if (receipt.ReceiptType.Equals(ReceiptType.Customer))
                    {
                        vr.CustomerReceipt = receipt;
                    }
                    else
                    {
                        vr.MerchantReceipt = receipt;
                    }
                }
            }
            return vr;
        }

        /// <summary>
        /// Processes error messages received from Engine
        /// </summary>
        /// <param name="response"></param>
        /// <param name="request"></param>
        private void HandleErrorMessages(Dictionary<string, string> response, BaseRequest request)
        {
            // Always throws. The exact ResponseCode "Wrong currency code" becomes an
            // ArgumentOutOfRangeException carrying the request's currency; any other code becomes
            // EFTException PaymentFailed, with ResponseCode as the message.
            string responseCode = GetDictionaryValue(response, "ResponseCode");
            if (responseCode.Equals("Wrong currency code"))
            {
                _pluginLogger.Log(LoggingLevel.Error, "Currency code mismatch");
                throw new ArgumentOutOfRangeException(
                    "Currency code",
                    request.AmountBreakdown.CurrencyCode,
                    "Currency code mismatch"
                );
            }
            string messageType = GetDictionaryValue(response, "MsgType");
            _pluginLogger.Log(LoggingLevel.Error, $"Error: expecting 0110 but received {messageType}: Message={responseCode}");
            throw new EFTException(EFTException.EFTErrorCode.PaymentFailed, responseCode);
        }

        /// <summary>
        /// Extracts receipt data from raw receipt data supplied as a parameter
        /// </summary>
        /// <param name="receiptData"></param>
        /// <param name="transactionType"></param>
        /// <returns></returns>
        private List<Receipt> GetReceipts(string receiptData, TransactionType transactionType, bool merchantMandatory, bool customerMandatory)
        {
            // Receipt copies are separated by "[X][X]". The first copy becomes the merchant
            // receipt and every later copy a customer receipt, each with the matching mandatory
            // flag.
            _pluginLogger.Log(LoggingLevel.Information, "GetReceipt: Transactiontype=" + transactionType.ToString());
            var receipts = new List<Receipt>();
            // Empty or null input returns an empty list, never null, so callers can loop over it
            // directly.
            if (string.IsNullOrEmpty(receiptData))
            {
                return receipts;
            }

            string[] splitReceiptPrints = receiptData.Split(new[] { "[X][X]" }, StringSplitOptions.RemoveEmptyEntries);
            int receiptType = 0;
            foreach (string receiptPrint in splitReceiptPrints)
            {
                List<ReceiptLine> receiptLines = new List<ReceiptLine>();
                // Lines split on CRLF, CR or LF, and empty lines are kept, so blank spacing in the
                // printout survives.
                foreach (string line in receiptPrint.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None))
                {
                    // Removes markers made of two bracketed single word characters. For example,
                    // "[B][1]TOTAL" becomes "TOTAL", while "[AB]" stays.
                    var rgx = new Regex(@"\[\w\]\[\w\]");
                    receiptLines.Add(new ReceiptLine
                    {
                        Line = rgx.Replace(line, "")
                    });
                }

                // The counter starts at 0, so only the first copy is merchant; it is incremented
                // after every copy.
                if (receiptType == 0)
                {
                    var merchantReceipt = new Receipt(ReceiptType.Merchant, merchantMandatory);
                    merchantReceipt.Lines.AddRange(receiptLines);
                    receipts.Add(merchantReceipt);
                }
                else
                {
                    var customerReceipt = new Receipt(ReceiptType.Customer, customerMandatory);
                    customerReceipt.Lines.AddRange(receiptLines);
                    receipts.Add(customerReceipt);
                }

                receiptType++;
            }

            return receipts;
        }

        /// <summary>
        /// Sends confirmation to Engine that we received response and are exiting operation
        /// </summary>
        /// <returns></returns>
        private async Task<bool> SendConfirmMessageAsync()
        {
            // Returns true only when the reply has MsgType 0810, MsgCode 700 and Approved 1. A
            // missing key gives null, which compares false, so any other reply counts as
            // unconfirmed. Transport exceptions propagate to the caller's catch blocks.
            EndRequest confirmRequest = new EndRequest
            {
                MsgType = MessageType.Management,
                MsgCode = MessageCode.ConfirmTransaction
            };
            string rawConfirmResponse = await this.eam.Dal.ProcessTransactionAsync(confirmRequest.ToString(), _pluginLogger);
            var response = Response2Dict(rawConfirmResponse);
            if (GetDictionaryValue(response, "MsgType") == "0810" &&
                GetDictionaryValue(response, "MsgCode") == "700" &&
                GetDictionaryValue(response, "Approved") == "1")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Create amount breakdown object from Engine response dictionary
        /// </summary>
        private AmountBreakdown CreateAmountBreakdown(Dictionary<string, string> resposneDict)
        {
            // Missing keys leave the defaults of a new AmountBreakdown.
            AmountBreakdown amountBreakdown = new AmountBreakdown();
            string valueString = string.Empty;
            if (GetDictionaryValue(resposneDict, "TransAmount", out valueString))
            {
                // TransAmount is in hundredths, so "15000" becomes 150.00. An unparsable value
                // leaves amount at 0, giving a total of 0 rather than an error.
                decimal.TryParse(valueString, out decimal amount);
                amountBreakdown.TotalAmount = amount / 100;
            }
            if (GetDictionaryValue(resposneDict, "TransCurrency", out valueString))
            {
                // The reply's currency value is mapped to a domain currency code by
                // CurrencyCodeService.
                amountBreakdown.CurrencyCode = CurrencyCodeService.Instance.GetCurrencyCode(valueString);
            }
            return amountBreakdown;
        }

        /// <summary>
        /// Constructs request data for Purchase operation
        /// </summary>
        /// <param name="purchaseRequest"></param>
        /// <returns></returns>
        private string ConstructRawPaymentRequest(PurchaseRequest purchaseRequest)
        {
            // TransAmount is the decimal total as given, already checked as whole and in range by
            // VerifyAmount; its wire format comes from the request's ToString.
            return new DalmeroRequest.BaseRequest
            {
                MsgType = MessageType.Purchase,
                TransAmount = purchaseRequest.AmountBreakdown.TotalAmount,
                TransactionCurrency = purchaseRequest.AmountBreakdown.CurrencyCode
            }.ToString();
        }

        /// <summary>
        /// Gets data from response dictionary based on key supplied as parameter
        /// </summary>
        /// <param name="data"></param>
        /// <param name="key"></param>
        /// <param name="stringValue"></param>
        /// <returns></returns>
        private bool GetDictionaryValue(Dictionary<string, string> data, string key, out string stringValue)
        {
            // Returns whether the key exists. On a miss, TryGetValue sets the out value to null,
            // replacing the empty string.
            stringValue = string.Empty;
            return data.TryGetValue(key, out stringValue);
        }

        /// <summary>
        /// Gets data from response dictionary based on key supplied as parameter
        /// In case of failure, returns null
        /// </summary>
        /// <param name="data"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        private string GetDictionaryValue(Dictionary<string, string> data, string key)
        {
            // A missing key returns null, not the empty string assigned first, so a == comparison
            // against it is false.
            string value = string.Empty;
            data.TryGetValue(key, out value);
            return value;
        }

        /// <summary>
        /// Parses receipt to get transaction data
        /// </summary>
        /// <param name="receipt"></param>
        /// <returns></returns>
        private TransactionResponse ParseReceiptForResponse(Receipt receipt)
        {
            // Reads the parsed receipt under the same keys as a live reply, so
            // CreateAmountBreakdown and GetTransactionType can be reused. AuthorizationStatus is
            // not set here.
            Dictionary<string, string> parsedData = ReceiptParser.Parse(receipt, _pluginLogger);

            return new TransactionResponse
            {
                Ids = {EFTTransactionId = GetDictionaryValue(parsedData, "MsgID")},
                AmountBreakdown = CreateAmountBreakdown(parsedData),
                ResultCode = ResultCode.Success,
                TransactionType = GetTransactionType(GetDictionaryValue(parsedData, "MsgType")),
                CardDetails = {CardNumber = GetDictionaryValue(parsedData, "CardNumber")},
                EftMessage = GetDictionaryValue(parsedData, "ResponseText")
            };
        }

        /// <summary>
        /// Maps the reply types checked in this class, 0110, 0210 and 0410, to purchase, refund and
        /// reversal; null, empty or any other value gives NoTransaction.
        /// </summary>
        private TransactionType GetTransactionType(string dalmeroMessageType)
        {
            if (dalmeroMessageType != null && dalmeroMessageType.Length > 0)
            {
                switch (dalmeroMessageType)
                {
                    case "0110":
                        return TransactionType.PurchaseResponse;
                    case "0210":
                        return TransactionType.RefundResponse;
                    case "0410":
                        return TransactionType.ReversalResponse;
                }
            }
            return TransactionType.NoTransaction;
        }
    }
}
