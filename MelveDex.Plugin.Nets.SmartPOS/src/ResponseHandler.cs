/*
 * Turns Nets SmartPOS payment and refund results into the plugin's TransactionResponse. It fills
 * in amounts converted back to decimal, ids, timestamp, authorization status and result code, then
 * receipts, card details, transaction type and verification method taken from nested aux maps.
 * Receipts use the Android Context and signature flag that SetAppContext and SetSignatureRequired
 * store in static fields, so they reflect whatever was last set. Any exception inside a Construct
 * method is logged and rethrown as an EFTException with ResponseProcessingError.
 * ConstructLastTransactionResponse dispatches on the result's runtime type and asks for copy
 * receipts.
 */
using Android.Content;
using MelveDex.Core;
using MelveDex.Domain;
using MelveDex.Domain.EFT;
using System;
using System.Collections.Generic;
using EU.Nets.Lab.Smartpos.Sdk.Payload;
using EU.Nets.Lab.Smartpos.Sdk.Utility.Printer;
using Java.Util;

namespace MelveDex.Plugin.Nets.SmartPOS
{
    internal static class ResponseHandler
    {
        /// <summary>
        /// Shared by every call and passed to ISlipPrinter.GetInstance whenever receipts are built.
        /// </summary>
        static Context appContext;
        /// <summary>
        /// Read only for refund slips; payment slips always pass true.
        /// </summary>
        static bool isSignatureRequired;

        internal static void SetAppContext(Context context)
        {
            appContext = context;
        }

        internal static void SetSignatureRequired(bool signatureRequired)
        {
            isSignatureRequired = signatureRequired;
        }
        
        internal static TransactionResponse ConstructPurchaseResponse(PaymentResult result, PluginLogger pluginLogger, bool isCopy = false)
        {
            try
            {
                pluginLogger.Log(LoggingLevel.Trace, "ConstructPurchaseResponse()");
                pluginLogger.Log(LoggingLevel.Debug, "PaymentResult: " + result.ToString());

                var response = new TransactionResponse();
                // Example: an SDK amount of 1234 becomes 12.34.
                response.AmountBreakdown.TotalAmount = FormatResponseAmount(result.Data.Amount);
                response.AmountBreakdown.TaxAmount = FormatResponseAmount(result.Data.Vat);
                response.AmountBreakdown.CurrencyCode = CurrencyCodeService.Instance.GetCurrencyCode(result.Data.Currency);
                response.Ids.EFTTransactionId = result.Uuid.ToString();

                // Recovers the id RequestHandler stored under this key; an absent key gives an
                // empty string.
                response.Ids.TransactionId = GetStringByKey(result.Data.Aux, "LSTransactionID");
                response.Ids.TransactionDateTime = GetDateTime(result.EpochTimestamp);
                response.AuthorizationStatus = GetAuthorizationStatus(result.Status, result.Method);
                response.ResultCode = GetResultCode(result.Status, result.Method);

                // Purchases always get receipts and details, whatever their status.
                SetDetailsAndReceipts(ref response, result, pluginLogger, isCopy);

                return response;
            }
            catch (Exception ex)
            {
                pluginLogger.Log(LoggingLevel.Error, "Error while processing Purchase Response: " + ex);
                throw new EFTException(EFTException.EFTErrorCode.ResponseProcessingError,
                    "Failed to process purchase");
            }
        }

        internal static TransactionResponse ConstructRefundResponse(RefundResult result, PluginLogger pluginLogger, bool isCopy = false)
        {
            try
            {
                pluginLogger.Log(LoggingLevel.Trace, "ConstructRefundResponse()");
                pluginLogger.Log(LoggingLevel.Debug, "RefundResult: " + result.ToString());

                var response = new TransactionResponse();
                // VAT is not read back for refunds, so TaxAmount is not set here.
                response.AmountBreakdown.TotalAmount = FormatResponseAmount(result.Data.Amount);
                response.AmountBreakdown.CurrencyCode = CurrencyCodeService.Instance.GetCurrencyCode(result.Data.Currency);
                response.Ids.EFTTransactionId = result.Uuid.ToString();

                response.Ids.TransactionId = GetStringByKey(result.Data.Aux, "LSTransactionID");
                response.Ids.TransactionDateTime = GetDateTime(result.EpochTimestamp);
                response.AuthorizationStatus = GetAuthorizationStatus(result.Status, result.Method);
                response.ResultCode = GetResultCode(result.Status, result.Method);

                // For NoResult, receipts, card details and EftMessage stay unset; GetResultCode
                // has already returned Failed for that status.
                if (result.Status != RefundStatus.NoResult)
                {
                    SetDetailsAndReceipts(ref response, result, pluginLogger, isCopy);
                }

                return response;
            }
            catch (Exception ex)
            {
                pluginLogger.Log(LoggingLevel.Error, "Error while processing Refund Response: " + ex);
                throw new EFTException(EFTException.EFTErrorCode.ResponseProcessingError,
                    "Failed to process refund");
            }
        }

        internal static TransactionResponse ConstructLastTransactionResponse(ITransactionPayload result, PluginLogger pluginLogger)
        {
            try
            {
                pluginLogger.Log(LoggingLevel.Trace, "ConstructLastTransactionResponse()");

                if (result is PaymentResult paymentResult)
                {
                    // isCopy true is passed through to the slip printer for both result types.
                    return ConstructPurchaseResponse(paymentResult, pluginLogger, true);
                }

                if (result is RefundResult refundResult)
                {
                    return ConstructRefundResponse(refundResult, pluginLogger, true);
                }

                // Any other payload type, null included, ends here and reaches the caller as
                // ResponseProcessingError through the catch below.
                throw new EFTException(EFTException.EFTErrorCode.LastTransactionFailed,
                    "Unable to fetch last transaction.");
            }
            catch (Exception ex)
            {
                pluginLogger.Log(LoggingLevel.Error, "Error while processing Last Transaction Response: " + ex);
                throw new EFTException(EFTException.EFTErrorCode.ResponseProcessingError,
                    "Failed to process transaction response");
            }
        }

        /// <summary>
        /// Sets receipts first, then looks up the nested "raw" and "receipt" maps in the top-level
        /// aux map. ResultCode must already be set, because a Failed result takes its message from
        /// "cause". If the message is still empty, "statusDescription" fills it, but only when a
        /// raw map exists. A missing map leaves card details, transaction type and verification
        /// method unset.
        /// </summary>
        private static void SetDetailsAndReceipts(
            ref TransactionResponse response,
            IResultPayload resultPayload,
            PluginLogger pluginLogger,
            bool isCopy = false)
        {
            pluginLogger.Log(LoggingLevel.Trace, "SetDetailsAndReceipts()");

            SetReceipt(ref response, resultPayload, pluginLogger, isCopy);

            IDictionary<string, AuxValue> rawReceiptDictionary = null;
            IDictionary<string, AuxValue> receiptDictionary = null;

            if (resultPayload.Aux != null)
            {
                rawReceiptDictionary = GetAuxDictionaryByKey(resultPayload.Aux, "raw");
                receiptDictionary = GetAuxDictionaryByKey(resultPayload.Aux, "receipt");

                if (response.ResultCode == ResultCode.Failed)
                {
                    response.EftMessage = GetStringByKey(resultPayload.Aux, "cause");
                }
            }

            if (receiptDictionary != null)
            {
                response.CardDetails = GetCardDetails(receiptDictionary);
            }


            if (rawReceiptDictionary != null)
            {
                if (string.IsNullOrEmpty(response.EftMessage))
                {
                    response.EftMessage = GetStringByKey(resultPayload.Aux, "statusDescription");
                }
                response.TransactionType = GetTransactionType(rawReceiptDictionary);
                response.VerificationMethod = GetVerificationMethod(rawReceiptDictionary);
            }
        }

        /// <summary>
        /// Gets a slip printer for the result with US locale; if GetInstance returns null, no
        /// receipts are set. Payment slips always request the signature variant, while refund slips
        /// follow isSignatureRequired. Both receipts are tagged Customer or Merchant right after
        /// conversion, and GetStringAsReceipt always returns a Receipt object.
        /// </summary>
        private static void SetReceipt(
            ref TransactionResponse response,
            EU.Nets.Lab.Smartpos.Sdk.Payload.IResultPayload resultPayload,
            PluginLogger pluginLogger,
            bool isCopy)
        {
            pluginLogger.Log(LoggingLevel.Trace, "SetReceipt()");

            ISlipPrinter slipPrinter = ISlipPrinter.GetInstance(resultPayload, appContext, isCopy, Locale.Us);

            if (slipPrinter != null)
            {
                if (resultPayload is PaymentResult paymentResult)
                {
                    response.CustomerReceipt = GetStringAsReceipt(slipPrinter.GetCustomerPaymentSlip(true));
                    response.CustomerReceipt.ReceiptType = ReceiptType.Customer;
                    response.MerchantReceipt = GetStringAsReceipt(slipPrinter.GetMerchantPaymentSlip(true));
                    response.MerchantReceipt.ReceiptType = ReceiptType.Merchant;
                }

                if (resultPayload is RefundResult refundResult)
                {
                    response.CustomerReceipt = GetStringAsReceipt(slipPrinter.GetCustomerRefundSlip(isSignatureRequired));
                    response.CustomerReceipt.ReceiptType = ReceiptType.Customer;
                    response.MerchantReceipt = GetStringAsReceipt(slipPrinter.GetMerchantRefundSlip(isSignatureRequired));
                    response.MerchantReceipt.ReceiptType = ReceiptType.Merchant;
                }
            }
        }

        /// <summary>
        /// Refunded is tested first. After that, either a Cancelled status or a Cancelled method
        /// gives Cancelled. Example: status Declined with method Cancelled returns Cancelled, not
        /// Declined.
        /// </summary>
        private static AuthorizationStatus GetAuthorizationStatus(RefundStatus status, TargetMethod method)
        {
            if (status == null)
                return AuthorizationStatus.Unknown;

            if (status == RefundStatus.Refunded)
                return AuthorizationStatus.Approved;
            else if (status == RefundStatus.Cancelled || method == TargetMethod.Cancelled)
                return AuthorizationStatus.Cancelled;
            else if (status == RefundStatus.Declined)
                return AuthorizationStatus.Declined;
            else
                return AuthorizationStatus.Unknown;
        }

        /// <summary>
        /// Authorised and Payed both count as approved; the remaining checks follow the same order
        /// as the refund overload.
        /// </summary>
        private static AuthorizationStatus GetAuthorizationStatus(PaymentStatus status, TargetMethod method)
        {
            if (status == null)
                return AuthorizationStatus.Unknown;

            if (status == PaymentStatus.Authorised || status == PaymentStatus.Payed)
                return AuthorizationStatus.Approved;
            else if (status == PaymentStatus.Cancelled || method == TargetMethod.Cancelled)
                return AuthorizationStatus.Cancelled;
            else if (status == PaymentStatus.Declined)
                return AuthorizationStatus.Declined;
            else
                return AuthorizationStatus.Unknown;
        }

        /// <summary>
        /// Only NoResult or a Crash method give Failed. A declined or cancelled payment still
        /// returns Success, and its outcome is carried by AuthorizationStatus.
        /// </summary>
        private static ResultCode GetResultCode(PaymentStatus status, TargetMethod method)
        {
            if (status == PaymentStatus.NoResult || method == TargetMethod.Crash)
                return ResultCode.Failed;
            else
                return ResultCode.Success;
        }

        /// <summary>
        /// Refunds also fail on MethodUnavailable.
        /// </summary>
        private static ResultCode GetResultCode(RefundStatus status, TargetMethod method)
        {
            if (status == RefundStatus.NoResult || status == RefundStatus.MethodUnavailable || method == TargetMethod.Crash)
                return ResultCode.Failed;
            else
                return ResultCode.Success;
        }

        private static TransactionType GetTransactionType(IDictionary<string, AuxValue> rawReceiptDictionary)
        {
            string transactiontype = GetStringByKey(rawReceiptDictionary, "type");

            // A missing "type" yields an empty string, so ToLower does not throw and the result is
            // Unknown. Matching ignores case, so "SALE" also maps to Purchase.
            switch (transactiontype.ToLower())
            {
                case "sale":
                    return TransactionType.Purchase;
                case "refund":
                    return TransactionType.Refund;
                default:
                    return TransactionType.Unknown;
            }
        }

        /// <summary>
        /// Each flag is false when its key is missing or not an AuxBoolean. Online PIN ranks above
        /// offline PIN, then signature alone, then contactless, and PIN plus signature gives the
        /// combined value. Example: offline PIN and contactless both true returns OfflinePin.
        /// </summary>
        private static EFTVerificationMethod GetVerificationMethod(IDictionary<string, AuxValue> rawReceiptDictionary)
        {
            bool isOnlinePin = GetBoolByKey(rawReceiptDictionary, "is_online_pin");
            bool isOfflinePin = GetBoolByKey(rawReceiptDictionary, "is_offline_pin");
            // This local hides the static isSignatureRequired field, so the flag from the raw
            // receipt data is what counts here.
            bool isSignatureRequired = GetBoolByKey(rawReceiptDictionary, "is_signature_required");
            bool isContactless = GetBoolByKey(rawReceiptDictionary, "is_contactless");

            if (isOnlinePin && isSignatureRequired)
                return EFTVerificationMethod.OnlinePinAndSignature;
            else if (isOnlinePin)
                return EFTVerificationMethod.OnlinePin;
            else if (isOfflinePin && isSignatureRequired)
                return EFTVerificationMethod.OfflinePinAndSignature;
            else if (isOfflinePin)
                return EFTVerificationMethod.OfflinePin;
            else if (isSignatureRequired)
                return EFTVerificationMethod.Signature;
            else if (isContactless)
                return EFTVerificationMethod.Contactless;

            return EFTVerificationMethod.Unknown;
        }

        private static CardDetails GetCardDetails(IDictionary<string, AuxValue> receiptDictionary)
        {
            // A missing key gives an empty string in that field.
            return new CardDetails
            {
                CardNumber = GetStringByKey(receiptDictionary, "PAN"),
                CardExpiryDate = GetStringByKey(receiptDictionary, "expiry"),
                CardIssuer = GetStringByKey(receiptDictionary, "applicationLabel")
            };
        }

        /// <summary>
        /// Splits on Environment.NewLine and keeps empty entries, so blank receipt rows become
        /// lines too. Null text yields an empty Receipt rather than null.
        /// </summary>
        private static Receipt GetStringAsReceipt(string receiptText)
        {
            string[] stringSeparators = { Environment.NewLine };
            string[] lines = receiptText?.Split(stringSeparators, StringSplitOptions.None);

            var receipt = new Receipt();

            foreach (string line in lines ?? new string[0])
                ReceiptService.CreateLine(line, ref receipt);

            return receipt;
        }

        private static string GetDateTime(long epochTimestamp)
        {
            // The SDK timestamp is read as milliseconds since the Unix epoch, and the result is
            // formatted with the current culture's default DateTime pattern.
            var epochDate = DateTimeOffset.FromUnixTimeMilliseconds(epochTimestamp);
            var utcDate = epochDate.UtcDateTime;
            utcDate = utcDate.ToUniversalTime();
            return utcDate.ToString();
        }

        /// <summary>
        /// Converts a minor-unit amount returned by the Nets SDK to a decimal
        /// </summary>
        private static decimal FormatResponseAmount(long amount)
        {
            // Example: 1234 becomes 12.34 after passing through double.
            return (decimal)(amount / 100d);
        }

        /// <summary>
        /// A missing key gives string.Empty. An AuxString gives its Value, and any other AuxValue
        /// gives its ToString text. A null map throws NullReferenceException.
        /// </summary>
        private static string GetStringByKey(
            IDictionary<string, AuxValue> map,
            string key)
        {
            if (map.TryGetValue(key, out AuxValue value))
            {
                if (value is AuxString valueString)
                {
                    return valueString.Value;
                }

                return value.ToString();
            }

            return string.Empty;
        }

        private static long GetLongByKey(
            IDictionary<string, AuxValue> map,
            string key)
        {
            // A missing key gives an empty string, which fails to parse and leads to the
            // ResponseProcessingParseError throw.
            if (long.TryParse(GetStringByKey(map, key), out long value))
            {
                return value;
            }

            throw new EFTException(EFTException.EFTErrorCode.ResponseProcessingParseError, "Could not parse amount.");
        }

        private static bool GetBoolByKey(
            IDictionary<string, AuxValue> map,
            string key)
        {
            // True only when the key exists, holds an AuxBoolean and that value is true; any other
            // type counts as false.
            return map.TryGetValue(key, out AuxValue value)
                && value is AuxBoolean valueBool
                && valueBool.Value;
        }

        private static IDictionary<string, AuxValue> GetAuxDictionaryByKey(
            IDictionary<string, AuxValue> map,
            string key)
        {
            // Returns null for a missing key or a value that is not an AuxMap, and
            // SetDetailsAndReceipts treats null as absent data.
            if (map.TryGetValue(key, out AuxValue value)
                && value is AuxMap valueAuxMap)
            {
                return valueAuxMap.Value;
            }

            return null;
        }
    }
}
