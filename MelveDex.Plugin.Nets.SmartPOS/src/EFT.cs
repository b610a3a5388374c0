/*
 * Bridges the host's EFT interface to a Nets SmartPOS payment app through Android intents. Each
 * initiation method validates the request, builds SDK request data with RequestHandler and turns
 * it into an intent with LegacyClient. It then stores that data in eam.StorageHandler and hands
 * the intent back. When a result intent arrives, ProcessResponse picks a branch from the extra key
 * it carries and reads the stored data back to extract the SDK result. It then converts the result
 * with ResponseHandler and prints a receipt when the setting is on. Every public operation sends
 * failures through HandledException.
 */
using System;
using MelveDex.Domain;
using MelveDex.Domain.EFT;
using MelveDex.Domain.ExternalAccessoryManagement;
using EU.Nets.Lab.Smartpos.Sdk.Client;
using EU.Nets.Lab.Smartpos.Sdk.Payload;
using Android.Content;

namespace MelveDex.Plugin.Nets.SmartPOS
{
    //=========================================================================================
    // Main EFT Class
    //=========================================================================================
    public class EFT : IEFT, IPayFeatureFlag, IPIS
    {
        //Plugin Manager
        private EAManagement eam;

        //Logger
        private readonly PluginLogger _pluginLogger;
        /// <summary>
        /// Reads the setting on every access rather than caching it, so a change to automatic
        /// printing applies to the next response processed.
        /// </summary>
        private bool printReceipt => eam.GetSettingsService().GetValueBool(SettingType.AutomaticPrintingOnTerminal);

        /// <summary>
        /// Constant capability flags for the implemented interfaces. Only tax from the POS,
        /// standalone refunds, receipts in the response and void handled as refund return true.
        /// </summary>
        public bool IsCashbackFromPOS { get { return false; } }
        public bool IsCashbackOnTerminal { get { return false; } }
        public bool IsTipFromPOS { get { return false; } }
        public bool IsTipOnTerminal { get { return false; } }
        public bool IsSurchargeFromPOS { get { return false; } }
        public bool IsTaxFromPOS { get { return true; } }
        public bool IsManualEntryFromPOS { get { return false; } }
        public bool IsMOTOFromPOS { get { return false; } }
        public bool IsTokenInResponse { get { return false; } }
        public bool IsTokenEFT { get { return false; } }
        public bool IsReferencedRefund { get { return false; } }
        public bool IsStandaloneRefund { get { return true; } }
        public bool IsVoidAny { get { return false; } }
        public bool IsProductLevelBlocking { get { return false; } }
        public bool IsVoucher { get { return false; } }
        public bool IsReceiptInResponse { get { return true; } }
        /// <summary>
        /// Matches GetVoidInitiationService, which builds a refund intent for a void request.
        /// </summary>
        public bool IsVoidHandledAsRefund { get { return true; } }
        public bool IsForceFlagPossible { get { return false; } }
        public bool IsInstallmentFromPOS { get { return false; } }
        public bool IsInstallmentFromPED { get { return false; } }



        //==============================================================================
        // Constructor
        //==============================================================================
        public EFT(EAManagement eam)
        {
            this.eam = eam;
            // The context and the signature requirement go to ResponseHandler through static calls
            // before any request is built, so they are not tied to this instance.
            ResponseHandler.SetAppContext(eam.AppContext);
            ResponseHandler.SetSignatureRequired(eam.SignatureRequired);
            // The logger comes from eam, so the plugin logs through the same PluginLogger instance
            // that eam holds.
            _pluginLogger = eam.PluginLogger;
        }


        //==========================================================================================
        // Last transaction
        //==========================================================================================
        public object GetLastTransaction(string applicationName, string schema)
        {
            try
            {
                _pluginLogger.Log(LoggingLevel.Trace, "GetLastTransactionAsync()");
                // Returns the object from LegacyClient.StatusIntent, and nothing is stored for
                // this case. A returned status result is handled by the LastTransactionKey branch
                // of ProcessResponse.
                return LegacyClient.StatusIntent(RequestHandler.ConstructGetLastTransactionRequest(_pluginLogger));
            }
            catch (Exception e)
            {
                // HandledException returns the exception rather than throwing it, so this throw is
                // what leaves the method. Engine exceptions pass through as they are and anything
                // else is wrapped.
                throw HandledException(e, "GetLastTransactionAsync()");
            }
        }

        //==========================================================================================
        // Purchase
        //==========================================================================================
        public object GetPurchaseInitiationService(PurchaseRequest request, string applicationName,
            string schema)
        {
            try
            {
                _pluginLogger.Log(LoggingLevel.Trace, "GetPurchaseInitiationService()");
                _pluginLogger.Log(LoggingLevel.Debug, request.ToString());

                // Validation runs first, so an invalid request fails before any SDK data is built
                // or stored.
                DataValidation.ValidateRequest(request);

                var paymentData = RequestHandler.ConstructPurchaseRequest(request, _pluginLogger);
                var intent = LegacyClient.PaymentIntent(paymentData);

                // Saved only after the intent was created, so a failure while building the intent
                // leaves the earlier stored payment data in place. ProcessResponse reads this back
                // with GetPaymentData to extract the purchase result.
                eam.StorageHandler.SavePaymentData(paymentData);

                return intent;
            }
            catch (Exception e)
            {
                throw HandledException(e, "GetPurchaseInitiationService()");
            }
        }

        //==========================================================================================
        // Refund
        //==========================================================================================
        public object GetRefundInitiationService(RefundRequest request, string applicationName, string schema)
        {
            try
            {
                _pluginLogger.Log(LoggingLevel.Trace, $"GetRefundInitiationService()");
                _pluginLogger.Log(LoggingLevel.Debug, request.ToString());

                DataValidation.ValidateRequest(request);

                var refundData = RequestHandler.ConstructRefundRequest(request, _pluginLogger);
                var intent = LegacyClient.RefundIntent(refundData);

                // Stored as refund data, which ProcessResponse reads back for both refund and void
                // results.
                eam.StorageHandler.SaveRefundData(refundData);

                return intent;
            }
            catch (Exception e)
            {
                throw HandledException(e, "GetRefundInitiationService()");
            }
        }

        //==========================================================================================
        // Void
        //==========================================================================================
        public object GetVoidInitiationService(VoidRequest request, string applicationName, string schema)
        {
            try
            {
                _pluginLogger.Log(LoggingLevel.Trace, $"GetVoidInitiationService()");
                _pluginLogger.Log(LoggingLevel.Debug, request.ToString());

                DataValidation.ValidateRequest(request);
                // A void goes through the same refund construction and overwrites the stored
                // refund data, in line with IsVoidHandledAsRefund.
                _pluginLogger.Log(LoggingLevel.Debug, "Void not supported, performing refund instead.");

                var refundData = RequestHandler.ConstructRefundRequest(request, _pluginLogger);
                var intent = LegacyClient.RefundIntent(refundData);

                eam.StorageHandler.SaveRefundData(refundData);

                return intent;
            }
            catch (Exception e)
            {
                throw HandledException(e, "GetVoidInitiationService()");
            }
        }

        //==========================================================================================
        // Parse Response
        //==========================================================================================
        public TransactionType GetTransactionType(AndroidResponse androidResponse)
        {
            Intent intent = (Intent)androidResponse.Intent;

            // Checks run in this order, so an intent carrying more than one known key is
            // classified by the first match, for example purchase over refund. A last-transaction
            // status result falls through to Other because its key is not tested here.
            if (intent.Extras.ContainsKey(NetsStrings.PurchaseKey)) return TransactionType.Purchase;
            if (intent.Extras.ContainsKey(NetsStrings.RefundKey))   return TransactionType.Refund;
            if (intent.Extras.ContainsKey(NetsStrings.VoidKey))     return TransactionType.Void;
            return TransactionType.Other;
        }

        public TransactionResponse ProcessResponse(AndroidResponse response)
        {
            try
            {
                _pluginLogger.Log(LoggingLevel.Trace, "ProcessResponse()");
                _pluginLogger.Log(LoggingLevel.Debug, response.ToString());

                Intent intent = (Intent)response.Intent;
                TransactionResponse transactionResponse = new TransactionResponse();

                // Read before branching, even though only the purchase branch uses it.
                PaymentData paymentData = eam.StorageHandler.GetPaymentData();

                // Purchase response
                if (intent.Extras.ContainsKey(NetsStrings.PurchaseKey))
                {
                    // The result code travels with the stored data. When extraction yields null,
                    // transactionResponse stays the empty TransactionResponse created above.
                    PaymentResult? purchaseResult = LegacyClient.ExtractPaymentResult(intent, response.ResultCode, paymentData);
                    _pluginLogger.Log(LoggingLevel.Debug, $"PaymentResult: {purchaseResult.ToString()}");
                    if (purchaseResult != null)
                    {
                        transactionResponse = ResponseHandler.ConstructPurchaseResponse(purchaseResult, _pluginLogger, false);
                    }
                    if (printReceipt)
                    {
                        eam.PrintReceipt(purchaseResult, false);
                    }
                }

                // Refund response
                else if (intent.Extras.ContainsKey(NetsStrings.RefundKey) || intent.Extras.ContainsKey(NetsStrings.VoidKey))
                {
                    RefundData? refundData = eam.StorageHandler.GetRefundData();
                    RefundResult? refundResult = LegacyClient.ExtractRefundResult(intent, response.ResultCode, refundData);
                    _pluginLogger.Log(LoggingLevel.Debug, $"RefundResult: {refundResult.ToString()}");
                    if (refundResult != null)
                    {
                        transactionResponse = ResponseHandler.ConstructRefundResponse(refundResult, _pluginLogger, false);
                    }
                    if (printReceipt)
                    {
                        eam.PrintReceipt(refundResult, false);
                    }
                }

                // Last Transaction (Status) response
                else if (intent.Extras.ContainsKey(NetsStrings.LastTransactionKey))
                {
                    // Status results use no stored data. The print step below handles only
                    // PaymentResult and RefundResult payloads and prints nothing for any other
                    // type.
                    ITransactionPayload? transactionPayload = LegacyClient.ExtractStatusResult(intent, response.ResultCode);
                    _pluginLogger.Log(LoggingLevel.Debug, $"ITransactionPayload: {transactionPayload.ToString()}");
                    if (transactionPayload != null)
                    {
                        transactionResponse = ResponseHandler.ConstructLastTransactionResponse(transactionPayload, _pluginLogger);
                    }
                    if (printReceipt)
                    {
                        if (transactionPayload is PaymentResult lastPaymentResult)
                        {
                            // Passes true as the second argument, where the purchase and refund
                            // branches pass false.
                            eam.PrintReceipt(lastPaymentResult, true);
                        }
                        else if (transactionPayload is RefundResult lastRefundResult)
                        {
                            eam.PrintReceipt(lastRefundResult, true);
                        }
                    }
                }

                // Other
                else throw new EFTException(EFTException.EFTErrorCode.InvalidResponseError, "Could not parse response.");

                // Reached only from the three handled branches. An intent with none of their keys
                // throws above, and the catch passes that exception through HandledException like
                // any other.
                _pluginLogger.Log(LoggingLevel.Debug, $"{transactionResponse}");

                return transactionResponse;
            }
            catch (Exception e)
            {
                throw HandledException(e, "ProcessResponse()");
            }
        }

        //==========================================================================================
        // Handled Exception
        //==========================================================================================
        private Exception HandledException(Exception e, string logString)
        {
            // EngineException is logged together with its inner exception and returned unchanged.
            // Anything else is logged and wrapped in an EFTException whose message names the
            // operation, for example "Exception in ProcessResponse()", with the original kept as
            // the inner exception.
            if (e is EngineException engineException)
            {
                _pluginLogger.Log(LoggingLevel.Error, $"{logString} Error: {engineException}");
                _pluginLogger.Log(LoggingLevel.Error, $"{logString} InnerException: {engineException.InnerException?.ToString()}");
                return engineException;
            }
            _pluginLogger.Log(LoggingLevel.Error, $"{logString} Error: {e}");
            return new EFTException($"Exception in {logString}", e);
        }
    }
}
