/*
 * Builds Android view intents whose pax links start a payment app for sales, refunds, voids and
 * last-result lookups, and turns the app's reply back into a TransactionResponse. On the way out,
 * requests are validated, then GetBaseBuilder or GetServiceBuilder assembles the query, including
 * a return link made from the caller's schema, and the intent gets task flags. On the way back,
 * ProcessQuery reads the reply link's query. GetJson reads the JSON file of an approved reply
 * through the content resolver, and QueryAndJsonToResponse merges the two, with CreateReceipt
 * rebuilding receipts line by line. The only state shared between calls is the logger.
 */
using System;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MelveDex.Domain;
using MelveDex.Domain.EFT;
using System.Globalization;
using System.Collections.Generic;
using Java.IO;
using MelveDex.Plugin.SytaRen.PAX.Droid.JsonObjects;
using Newtonsoft.Json;

namespace MelveDex.Plugin.SytaRen.PAX.Droid
{
    public class EFT : IEFT, IPayFeatureFlag, IPIS
    {
        /// <summary>
        /// Shared by every method for trace, information and error logs; it is the only field, so
        /// one instance can serve repeated calls.
        /// </summary>
        private readonly PluginLogger _pluginLogger;
        /// <summary>
        /// Capability flags reported to the host: of these only IsStandaloneRefund and
        /// IsReceiptInResponse are true, so cashback, tips, tokens, referenced refunds, vouchers
        /// and installments are never offered for this terminal.
        /// </summary>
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

        public EFT(PluginLogger pluginLogger)
        {
            _pluginLogger = pluginLogger;
        }

        /// <summary>
        /// Returns an Android Intent typed as object: validate, build the shared payment link, then
        /// tag it with paymentType PAYMENT. EngineException failures are logged and rethrown as
        /// they are; any other failure becomes an Unclassified EFTException carrying the original
        /// as inner exception.
        /// </summary>
        public object GetPurchaseInitiationService(PurchaseRequest request, string applicationName, string schema)
        {
            try
            {
                _pluginLogger.Log(LoggingLevel.Trace, $"GetPurchaseIntent()");
                _pluginLogger.Log(LoggingLevel.Information, $"Request: {request.ToString()}");
                ValidateData(request, applicationName, schema);

                var baseBuilder = GetBaseBuilder(request.AmountBreakdown, request.TransactionId, applicationName, schema)
                    .Scheme("pax")
                    .Authority("payment")
                    .AppendQueryParameter("paymentType", TransactionTypeToString(TransactionType.Sale));
                var payIntent = new Intent(Intent.ActionView, baseBuilder.Build());
                // SetFlags replaces any existing flags with NewTask, which lets the activity start
                // from a non-activity context, and AddFlags then ORs in ClearTask; calling them
                // the other way round would leave only NewTask.
                payIntent.SetFlags(ActivityFlags.NewTask);
                payIntent.AddFlags(ActivityFlags.ClearTask);
                return payIntent;
            }
            catch (EngineException ex)
            {
                _pluginLogger.Log(LoggingLevel.Error, $"Failed to create purchase intent{ex.Message}");
                throw;
            }
            catch (Exception ex)
            {
                _pluginLogger.Log(LoggingLevel.Error, $"Failed to create purchase intent{ex.Message}");
                throw new EFTException(EFTException.EFTErrorCode.Unclassified, "Failed to create purchase intent", ex);
            }
        }

        /// <summary>
        /// Same flow as the purchase intent but with paymentType REFUND; no original transaction
        /// reference is sent, in line with IsStandaloneRefund.
        /// </summary>
        public object GetRefundInitiationService(RefundRequest request, string applicationName, string schema)
        {
            try
            {
                _pluginLogger.Log(LoggingLevel.Trace, $"GetRefundIntent()");
                _pluginLogger.Log(LoggingLevel.Information, $"Request: {request.ToString()}");
                ValidateData(request, applicationName, schema);

                var baseBuilder = GetBaseBuilder(request.AmountBreakdown, request.TransactionId, applicationName, schema)
                    .Scheme("pax")
                    .Authority("payment")
                    .AppendQueryParameter("paymentType", TransactionTypeToString(TransactionType.Refund));
                var payIntent = new Intent(Intent.ActionView, baseBuilder.Build());
                payIntent.SetFlags(ActivityFlags.NewTask);
                payIntent.AddFlags(ActivityFlags.ClearTask);
                return payIntent;
            }
            catch (EngineException ex)
            {
                _pluginLogger.Log(LoggingLevel.Error, $"Failed to create refund intent{ex.Message}");
                throw;
            }
            catch (Exception ex)
            {
                _pluginLogger.Log(LoggingLevel.Error, $"Failed to create refund intent{ex.Message}");
                throw new EFTException(EFTException.EFTErrorCode.Unclassified, "Failed to create refund intent", ex);
            }
        }

        /// <summary>
        /// Same flow with paymentType REVERSAL; the request's amount and TransactionId still go
        /// into the link, and ValidateData requires both.
        /// </summary>
        public object GetVoidInitiationService(VoidRequest request, string applicationName, string schema)
        {
            try
            {
                _pluginLogger.Log(LoggingLevel.Trace, $"GetVoidIntent()");
                _pluginLogger.Log(LoggingLevel.Information, $"Request: {request.ToString()}");
                ValidateData(request, applicationName, schema);

                var baseBuilder = GetBaseBuilder(request.AmountBreakdown, request.TransactionId, applicationName, schema)
                    .Scheme("pax")
                    .Authority("payment")
                    .AppendQueryParameter("paymentType", TransactionTypeToString(TransactionType.Void));
                var payIntent = new Intent(Intent.ActionView, baseBuilder.Build());
                payIntent.SetFlags(ActivityFlags.NewTask);
                payIntent.AddFlags(ActivityFlags.ClearTask);
                return payIntent;
            }
            catch (EngineException ex)
            {
                _pluginLogger.Log(LoggingLevel.Error, $"Failed to create void intent{ex.Message}");
                throw;
            }
            catch (Exception ex)
            {
                _pluginLogger.Log(LoggingLevel.Error, $"Failed to create void intent{ex.Message}");
                throw new EFTException(EFTException.EFTErrorCode.Unclassified, "Failed to create void intent", ex);
            }
        }

        public object GetLastTransaction(string applicationName, string schema)
        {
            try
            {
                _pluginLogger.Log(LoggingLevel.Trace, $"GetLastTransaction()");
                ValidateData(applicationName, schema);
                var baseBuilder = GetServiceBuilder(applicationName, schema)
                    .Scheme("pax")
                    .Authority("service")
                    .AppendQueryParameter("serviceOperation", "LAST_PAYMENT_RESULT");
                var payIntent = new Intent(Intent.ActionView, baseBuilder.Build());
                payIntent.SetFlags(ActivityFlags.NewTask);
                payIntent.AddFlags(ActivityFlags.ClearTask);
                return payIntent;
            }
            catch (EngineException ex)
            {
                _pluginLogger.Log(LoggingLevel.Error, $"Failed to get last transaction{ex.Message}");
                throw;
            }
            catch (Exception ex)
            {
                _pluginLogger.Log(LoggingLevel.Error, $"Failed to get last transaction{ex.Message}");
                throw new EFTException(EFTException.EFTErrorCode.Unclassified, "Failed to get last transaction", ex);
            }
        }

        /// <summary>
        /// Turns the reply delivered back to the app into a TransactionResponse. Intent and Context
        /// arrive as plain objects and must be the Android types, otherwise an Unclassified
        /// EFTException is thrown.
        /// </summary>
        public TransactionResponse ProcessResponse(AndroidResponse androidResponse)
        {
            try
            {
                _pluginLogger.Log(LoggingLevel.Trace, $"ProcessIntentResponse");
                var intentObject = androidResponse.Intent;
                var contextObject = androidResponse.Context;

                Context context;
                Intent intent;
                if (intentObject is Intent && contextObject is Context)
                {
                    context = contextObject as Context;
                    intent = intentObject as Intent;
                }
                else
                {
                    _pluginLogger.Log(LoggingLevel.Error, $"intent and context need to be of the type Intent and Context");
                    throw new EFTException(EFTException.EFTErrorCode.Unclassified, "intent and context need to be of the type Intent and Context");
                }

                // The query gives the base result (transaction id, type, status, messages);
                // GetJson then supplies the detailed JSON only when the status is not Cancelled,
                // Deny or NotDefined.
                var finalResponse = ProcessQuery(intent);
                var json = GetJson(intent, context);
                // No JSON means the reply was declined, cancelled or undefined, or carried no
                // extras; an undefined status is reported as Cancelled, while other statuses stay
                // as parsed.
                if (json == null)
                {
                    if (finalResponse.AuthorizationStatus.Equals(AuthorizationStatus.NotDefined))
                    {
                        finalResponse.AuthorizationStatus = AuthorizationStatus.Cancelled;
                    }
                }
                else
                {
                    QueryAndJsonToResponse(ref finalResponse, json);
                }
                _pluginLogger.Log(LoggingLevel.Information, $"Response: {finalResponse.ToString()}");
                return finalResponse;
            }
            catch (EngineException ex)
            {
                _pluginLogger.Log(LoggingLevel.Error, $"Could not process the response: {ex.Message}");
                throw;
            }
            catch (Exception ex)
            {
                _pluginLogger.Log(LoggingLevel.Error, $"Could not process the response: {ex.Message}");
                throw new EFTException(EFTException.EFTErrorCode.Unknown, "Could not process the response", ex);
            }
        }

        /// <summary>
        /// Works out the operation type from the receipt text instead of the query. Without JSON it
        /// assumes Sale; otherwise the first customer-receipt line that names a payment, refund or
        /// reversal decides, and None comes back when no line does.
        /// </summary>
        public TransactionType GetTransactionType(AndroidResponse androidResponse)
        {
            try
            {
                _pluginLogger.Log(LoggingLevel.Trace, $"GetTransactionType");
                var intentObject = androidResponse.Intent;
                var contextObject = androidResponse.Context;

                Context context;
                Intent intent;
                if (intentObject is Intent && contextObject is Context)
                {
                    context = contextObject as Context;
                    intent = intentObject as Intent;
                }
                else
                {
                    _pluginLogger.Log(LoggingLevel.Error, $"intent and context need to be of the type Intent and Context");
                    throw new EFTException(EFTException.EFTErrorCode.Unclassified, "intent and context need to be of the type Intent and Context");
                }

                var json = GetJson(intent, context);
                if (json == null)
                {
                    return TransactionType.Sale;
                }

                // The customer copy is used so the scanned lines match the ones ProcessResponse
                // builds, including the added copy marker lines.
                var receipt = CreateReceipt(json.receipt, ReceiptType.Customer);
                TransactionType transactionType = TransactionType.None;
                foreach (var line in receipt.Lines)
                {
                    transactionType = GetTransactionTypeFromLineValue(line.Line);
                    if (!transactionType.Equals(TransactionType.None))
                    {
                        break;
                    }
                }

                return transactionType;
            }
            catch (EngineException ex)
            {
                _pluginLogger.Log(LoggingLevel.Error, $"Could not GetTransactionType: {ex.Message}");
                throw;
            }
            catch (Exception ex)
            {
                _pluginLogger.Log(LoggingLevel.Error, $"Could notGetTransactionType: {ex.Message}");
                throw new EFTException(EFTException.EFTErrorCode.Unknown, "Could not process the response", ex);
            }
        }

        /// <summary>
        /// Reads the reply link's query into a fresh response whose type starts as None and whose
        /// status stays at its default unless a result key appears. ProcessResponse and GetJson
        /// each call it on the same intent.
        /// </summary>
        private TransactionResponse ProcessQuery(Intent intent)
        {
            try
            {
                var data = intent.Data.ToString();
                _pluginLogger.Log(LoggingLevel.Information, $"Data: {data}");
                // Splits the link's query on '&' and '=' together, so each value is read as the
                // token right after its key. Keys match case-insensitively; values are used
                // after URL decoding.
                var splitData = Array.ConvertAll((intent.Data.EncodedQuery ?? string.Empty).Split('&', '='), Android.Net.Uri.Decode);
                TransactionResponse transactionResponse = new TransactionResponse()
                {
                    AmountBreakdown = new AmountBreakdown(),
                    TransactionType = TransactionType.None
                };
                for (int i = 0; i < splitData.Length; i++)
                {
                    // Example: ?callerTrxId=T1&result=APPROVED&message=OK splits into callerTrxId,
                    // T1, result, APPROVED, message, OK; T1 becomes the TransactionId, APPROVED
                    // maps to Approved and OK is appended to EftMessage.
                    var value = splitData[i].ToLower();
                    if (value.Equals("callertrxid"))
                    {
                        transactionResponse.Ids.TransactionId = splitData[i + 1];
                    }
                    else if (value.Equals("paymenttype"))
                    {
                        // The value is upper-cased and passed through the same keyword matcher
                        // used for receipt lines, so PAYMENT, REFUND and REVERSAL map back to
                        // Sale, Refund and Void.
                        transactionResponse.TransactionType = GetTransactionTypeFromLineValue(splitData[i + 1].ToUpper());
                    }
                    else if (value.Equals("result"))
                    {
                        transactionResponse.AuthorizationStatus = GetAuthorizationStatus(splitData[i + 1]);
                    }
                    else if (value.Equals("message"))
                    {
                        // message and optMessage are appended in the order they appear and with no
                        // separator, so both texts end up joined in EftMessage.
                        transactionResponse.EftMessage += splitData[i + 1];
                    }
                    else if (value.Equals("optmessage"))
                    {
                        transactionResponse.EftMessage += splitData[i + 1];
                    }
                }

                return transactionResponse;
            }
            catch (EngineException ex)
            {
                _pluginLogger.Log(LoggingLevel.Error, $"Could not ProcessQuery: {ex.Message}");
                throw;
            }
            catch (Exception ex)
            {
                _pluginLogger.Log(LoggingLevel.Error, $"Could not ProcessQuery: {ex.Message}");
                throw new EFTException(EFTException.EFTErrorCode.InvalidResponse, "Could not process the response from SytaRen query", ex);
            }
        }

        /// <summary>
        /// Builds the query shared by sale, refund and void links. The return link is built from
        /// the caller's schema alone, and confirmOperation and receiptByEcr are sent as fixed
        /// strings.
        /// </summary>
        private Android.Net.Uri.Builder GetBaseBuilder(AmountBreakdown amountBreakdown, string transactionId, string applicationName, string schema)
        {
            try
            {
                var returnBuilder = new Android.Net.Uri.Builder();
                returnBuilder.Scheme(schema);

                // Converts the total to integer minor units by scaling by 100 and casting, which
                // drops any fraction: 12.50 becomes 1250, and 12.505 also becomes 1250.
                int amount = (int)(amountBreakdown.TotalAmount * 100);

                var uriBuilder = new Android.Net.Uri.Builder();
                uriBuilder
                    .Scheme("pax")
                    .Authority("payment")
                    .AppendQueryParameter("callerPackage", applicationName)
                    .AppendQueryParameter("amount", amount.ToString())
                    .AppendQueryParameter("callerTrxId", transactionId)
                    .AppendQueryParameter("confirmOperation", "false")
                    .AppendQueryParameter("receiptByEcr", "true")
                    .AppendQueryParameter("uri", returnBuilder.Build().ToString())
                    .AppendQueryParameter("additionalField47data", ConvertStringToHexTag(transactionId));

                _pluginLogger.Log(LoggingLevel.Debug, $"[Builder] {uriBuilder.ToString()}");
                return uriBuilder;
            }
            catch(EngineException ex)
            {
                _pluginLogger.Log(LoggingLevel.Error, $"Failed to create the base builder{ex.Message}");
                throw;
            }
            catch(Exception ex)
            {
                _pluginLogger.Log(LoggingLevel.Error, $"Failed to create the base builder{ex.Message}");
                throw new EFTException(EFTException.EFTErrorCode.Unknown, "Failed to create the base builder", ex);
            }
        }

        /// <summary>
        /// Minimal builder for service operations: only callerPackage and the return link made from
        /// the schema; the caller appends the operation key.
        /// </summary>
        private Android.Net.Uri.Builder GetServiceBuilder(string applicationName, string schema)
        {
            try
            {
                var returnBuilder = new Android.Net.Uri.Builder();
                returnBuilder.Scheme(schema);

                var uriBuilder = new Android.Net.Uri.Builder();
                uriBuilder
                    .Scheme("pax")
                    .Authority("service")
                    .AppendQueryParameter("callerPackage", applicationName)
                    .AppendQueryParameter("uri", returnBuilder.Build().ToString());

                return uriBuilder;
            }
            catch (EngineException ex)
            {
                _pluginLogger.Log(LoggingLevel.Error, $"Failed to create the service builder{ex.Message}");
                throw;
            }
            catch (Exception ex)
            {
                _pluginLogger.Log(LoggingLevel.Error, $"Failed to create the service builder{ex.Message}");
                throw new EFTException(EFTException.EFTErrorCode.Unknown, "Failed to create the base builder", ex);
            }
        }

        /// <summary>
        /// Checks run in order and stop at the first failure: amount breakdown, transaction id,
        /// then application name and schema. Each failure is logged and thrown as an
        /// EFTArgumentException with InvalidArguments.
        /// </summary>
        private void ValidateData(BaseRequest request, string applicationId, string schema)
        {
            if (request.AmountBreakdown == null)
            {
                _pluginLogger.Log(LoggingLevel.Error, $"Invalid data:AmountBreakdown can't be null");
                throw new EFTArgumentException(EFTException.EFTErrorCode.InvalidArguments, ParamName.amountBreakdown, $"AmountBreakdown can't be null");
            }

            if (string.IsNullOrEmpty(request.TransactionId))
            {
                _pluginLogger.Log(LoggingLevel.Error, $"Invalid data: TransactionId can't be null or empty");
                throw new EFTArgumentException(EFTException.EFTErrorCode.InvalidArguments, ParamName.transactionId, $"TransactionId can't be null or empty");
            }
            ValidateData(applicationId, schema);
        }

        /// <summary>
        /// Used on its own by GetLastTransaction, which has no request; empty strings are rejected
        /// just like null.
        /// </summary>
        private void ValidateData(string applicationId, string schema)
        {
            if (string.IsNullOrEmpty(applicationId))
            {
                _pluginLogger.Log(LoggingLevel.Error, $"Invalid data: ApplicationId can't be null or empty");
                throw new EFTArgumentException(EFTException.EFTErrorCode.InvalidArguments, ParamName.applicationName, $"ApplicationId can't be null or empty");
            }

            if (string.IsNullOrEmpty(schema))
            {
                _pluginLogger.Log(LoggingLevel.Error, $"Invalid data: Schema can't be null or empty");
                throw new EFTArgumentException(EFTException.EFTErrorCode.InvalidArguments, ParamName.applicationName, $"Schema can't be null or empty");
            }
        }

        /// <summary>
        /// Overlays the JSON details onto the response parsed from the query. The query's
        /// TransactionId is replaced by json.callerTrxId and EftMessage by json.operation, so the
        /// JSON wins wherever both give a value.
        /// </summary>
        private void QueryAndJsonToResponse(ref TransactionResponse finalResponse, JsonPurchaseResponse json)
        {
            if(json == null)
            {
                return;
            }

            // Divides the reported amount by 100, the reverse of the minor-unit scaling in
            // GetBaseBuilder.
            finalResponse.AmountBreakdown.TotalAmount = (json.amount / 100);
            finalResponse.Ids.TransactionId = json.callerTrxId;
            finalResponse.Ids.EFTTransactionId = json.stan;
            // With a BIN present, it replaces the first six characters of the masked PAN: binOrAbi
            // 123456 and maskedPan 000000****1234 give 123456****1234. maskedPan must then have at
            // least six characters.
            if (!string.IsNullOrEmpty(json.binOrAbi))
            {
                finalResponse.CardDetails.CardNumber = json.binOrAbi + json.maskedPan.Substring(6);
            }
            else
            {
                finalResponse.CardDetails.CardNumber = json.maskedPan;
            }
            finalResponse.Ids.TransactionDateTime = json.hostTimeStamp;
            finalResponse.CardDetails.CardIssuer = json.cardholderName;
            finalResponse.EftMessage = json.operation;
            finalResponse.TenderType = GetTenderType(json.applicationLabel);
            finalResponse.AuthorizationStatus = GetAuthorizationStatus(json.result);
            // ResultCode comes from the authorization code only while the status is NotDefined
            // (HOSTOK gives Approved, anything else Denied); every other status sets Approved.
            if (finalResponse.AuthorizationStatus.Equals(AuthorizationStatus.NotDefined))
            {
                finalResponse.ResultCode = GetResultCode(json.authorizationCode);
            }
            else
            {
                finalResponse.ResultCode = ResultCode.Approved;
            }

            // Only ICC input maps to a chip method; both receipt copies are rebuilt from the same
            // JSON text and differ only in styling and markers.
            finalResponse.VerificationMethod = GetVerificationMethod(json.cardInputType);
            finalResponse.CustomerReceipt = CreateReceipt(json.receipt, ReceiptType.Customer);
            finalResponse.MerchantReceipt = CreateReceipt(json.receipt, ReceiptType.Merchant);

            // The transaction type falls back in order: the query's paymentType, then
            // json.operation, then the first customer-receipt line that names an operation.
            if(finalResponse.TransactionType.Equals(TransactionType.None) || finalResponse == null)
            {
                finalResponse.TransactionType = GetTransactionTypeFromLineValue(json.operation);
            }

            if (finalResponse.TransactionType.Equals(TransactionType.None) && finalResponse.CustomerReceipt != null)
            {
                foreach(var line in finalResponse.CustomerReceipt.Lines)
                {
                    var transactionType = GetTransactionTypeFromLineValue(line.Line);
                    if (!transactionType.Equals(TransactionType.None))
                    {
                        finalResponse.TransactionType = transactionType;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Splits the receipt text on newlines and styles each line by the first rule that matches:
        /// operation keywords bold, AMOUNT or TRANSACTION DECLINED bold, more than 25 characters
        /// small, and on merchant copies CUSTOMER COPY renamed to MERCHANT COPY. A null text gives
        /// an empty receipt of the requested type.
        /// </summary>
        private Receipt CreateReceipt(string jsonReceipt, ReceiptType type)
        {
            Receipt receipt = new Receipt(type);
            if (jsonReceipt != null)
            {
                var splitReceipt = jsonReceipt.Split(new[] { '\n' }, StringSplitOptions.None);
                foreach (var line in splitReceipt)
                {
                    var newLine = line;
                    var additionalText = String.Empty;

                    var textSize = TextSize.Normal;
                    var textWeight = TextWeight.Normal;

                    var splitString = line.Split(new[] { ' ' }, StringSplitOptions.None);
                    // Because the rules exclude each other, a CUSTOMER COPY line longer than 25
                    // characters is shrunk but keeps its wording on the merchant copy.
                    if (line.Contains("PURCHASE") || line.Contains("VOID") || line.Contains("REFUND") || line.Contains("REVERSE"))
                    {
                        textWeight = TextWeight.Bold;


                    }
                    else if (line.Contains("AMOUNT") || line.Contains("TRANSACTION DECLINED"))
                    {
                        textWeight = TextWeight.Bold;
                    }

                    else if (line.Length > 25)
                    {
                        textSize = TextSize.Small;
                    }
                    else if (line.Contains("CUSTOMER COPY") && type.Equals(ReceiptType.Merchant))
                    {
                        newLine = line.Replace("CUSTOMER", "MERCHANT");
                    }
                    // On the customer copy, each line containing AMOUNT is followed by a
                    // newline-only line and a --- CUSTOMER COPY --- marker in normal weight; the
                    // merchant copy gets no marker.
                    if (type.Equals(ReceiptType.Customer) && line.Contains("AMOUNT"))
                    {
                        var normalWeight = TextWeight.Normal;

                        var mediumText = "--- CUSTOMER COPY ---";

                        receipt.Lines.Add(new ReceiptLine { Line = newLine, TextSize = textSize, TextWeight = textWeight });
                        receipt.Lines.Add(new ReceiptLine { Line = string.Empty + "\n", TextSize = textSize, TextWeight = textWeight });
                        receipt.Lines.Add(new ReceiptLine { Line = mediumText, TextSize = textSize, TextWeight = normalWeight });
                    }
                    else
                    {
                        receipt.Lines.Add(new ReceiptLine { Line = newLine, TextSize = textSize, TextWeight = textWeight });
                    }
                }
            }

            return receipt;
        }

        /// <summary>
        /// Rebuilds a receipt line from its space-separated words, dropping blank tokens and
        /// widening the gap to fill lineLength. spaces is lineLength minus the characters in the
        /// kept words, and PadLeft on an empty string yields spaces times multiply blanks, so that
        /// product must not be negative or PadLeft throws.
        /// </summary>
        private string ReceiptLineParser(string[] splitString, int lineLength, int multiply)
        {
            var newLine = string.Empty;
            var additionalText = string.Empty;
            int charactersLength = 0;
            var validArray = new List<string>();
            foreach (var str in splitString)
            {
                if (str.Trim().Length > 0)
                {
                    validArray.Add(str);
                    charactersLength += str.Length;
                }
            }
            var spaces = lineLength - charactersLength;

            // Two raw tokens with more than five spare characters raise multiply by one: TOTAL and
            // 12.50 with lineLength 24 leave 14 spaces, multiply 1 becomes 2, giving TOTAL, 28
            // blanks, then 12.50.
            if (spaces > 5)
            {
                if (splitString.Length <= 2)
                {
                    multiply++;
                }
            }

            if (validArray.Count == 1)
            {
                newLine = validArray[0];
            }
            else if (validArray.Count == 2)
            {
                newLine = validArray[0] + additionalText.PadLeft(spaces * multiply) + validArray[1];
            }
            else if (validArray.Count == 3)
            {
                // With three or four words, one single space joins a word pair, so three are taken
                // off the gap; a gap of three or fewer collapses to one.
                if (spaces <= 3)
                {
                    spaces = 1;
                }
                else
                {
                    spaces -= 3;
                }

                // AMOUNT lines keep the first two words together on the left; other three-word
                // lines keep the last two together on the right.
                if (validArray[0].Contains("AMOUNT"))
                {
                    newLine = $"{validArray[0]} {validArray[1]}" + additionalText.PadLeft(spaces * multiply) + $"{validArray[2]}";
                }
                else
                {
                    newLine = validArray[0] + additionalText.PadLeft(spaces * multiply) + $"{validArray[1]} {validArray[2]}";
                }
            }
            else if (validArray.Count == 4)
            {
                if (spaces <= 3)
                {
                    spaces = 1;
                }
                else
                {
                    spaces -= 3;
                }

                newLine = $"{validArray[0]} {validArray[1]}" + additionalText.PadLeft(spaces * multiply) + $"{validArray[2]} {validArray[3]}";
            }
            else
            {
                // Zero words give an empty string; five or more are joined with a space after
                // each, so the result ends in a space.
                foreach (var line in validArray)
                {
                    newLine += line + " ";
                }
            }
            return newLine;
        }

        /// <summary>
        /// Maps the three supported operations to the paymentType values placed in the link; any
        /// other type is logged and rejected with InvalidArguments.
        /// </summary>
        private string TransactionTypeToString(TransactionType type)
        {
            switch (type)
            {
                case TransactionType.Sale:
                    return "PAYMENT";
                case TransactionType.Refund:
                    return "REFUND";
                case TransactionType.Void:
                    return "REVERSAL";
                default:
                    _pluginLogger.Log(LoggingLevel.Error, $"ArgumentException: TransactionType \"{type.ToString()}\" is not supported in SytaRen.droid");
                    throw new EFTArgumentException(EFTException.EFTErrorCode.InvalidArguments, MelveDex.Domain.EFT.ParamName.transactionType, $"TransactionType \"{type.ToString()}\" is not supported in SytaRen.droid");
            }
        }

        /// <summary>
        /// Only the exact label MasterCard is recognised; every other label, including null, is
        /// reported as Visa.
        /// </summary>
        private TenderType GetTenderType(string applicationLabel)
        {
            switch (applicationLabel)
            {
                case "MasterCard":
                    return TenderType.MasterCard;
                default:
                    return TenderType.Visa;
            }
        }

        /// <summary>
        /// Exact, case-sensitive match on the reply's result text; null and unknown values fall to
        /// NotDefined, the same as NOT_DEFINED.
        /// </summary>
        private AuthorizationStatus GetAuthorizationStatus(string resultCode)
        {
            switch (resultCode)
            {
                case "DECLINED":
                    return AuthorizationStatus.Deny;
                case "APPROVED":
                    return AuthorizationStatus.Approved;
                case "CANCELLED":
                    return AuthorizationStatus.Cancelled;
                case "NOT_DEFINED":
                    return AuthorizationStatus.NotDefined;
                default:
                    return AuthorizationStatus.NotDefined;
            }
        }

        /// <summary>
        /// Only the exact value HOSTOK counts as approved; anything else, null included, is Denied.
        /// </summary>
        private ResultCode GetResultCode(string authorizationCode)
        {
            switch (authorizationCode)
            {
                case "HOSTOK":
                    return ResultCode.Approved;
                default:
                    return ResultCode.Denied;
            }
        }

        /// <summary>
        /// Only ICC input is mapped; every other input type, null included, gives Unknown.
        /// </summary>
        private EFTVerificationMethod GetVerificationMethod(string inputType)
        {
            switch (inputType)
            {
                case "ICC":
                    return EFTVerificationMethod.ChipAccount;
                default:
                    return EFTVerificationMethod.Unknown;
            }
        }

        /// <summary>
        /// Keyword search on the upper-cased text, checked in order: PAYMENT or PURCHASE beats
        /// REFUND, which beats REVERSAL or VOID, so REFUND OF PAYMENT yields Sale. The value must
        /// not be null.
        /// </summary>
        private TransactionType GetTransactionTypeFromLineValue(string lineValue)
        {
            lineValue = lineValue.ToUpper();
            if (lineValue.Contains("PAYMENT") || lineValue.Contains("PURCHASE"))
            {
                return TransactionType.Sale;
            }
            else if (lineValue.Contains("REFUND"))
            {
                return TransactionType.Refund;
            }
            else if (lineValue.Contains("REVERSAL") || lineValue.ToUpper().Contains("VOID"))
            {
                return TransactionType.Void;
            }
            else
            {
                return TransactionType.None;
            }
        }

        /// <summary>
        /// Returns the reply's JSON only when the query status is not Cancelled, Deny or
        /// NotDefined, and it parses the query again itself rather than taking the caller's result.
        /// The JSON is a file behind a content URI passed in the extendedUri extra; with no extras
        /// it returns null.
        /// </summary>
        private JsonPurchaseResponse GetJson(Intent intent, Context context)
        {
            var fileContent = string.Empty;
            try
            {
                var processedQuery = ProcessQuery(intent);
                if(processedQuery.AuthorizationStatus == AuthorizationStatus.Cancelled || processedQuery.AuthorizationStatus == AuthorizationStatus.Deny || processedQuery.AuthorizationStatus == AuthorizationStatus.NotDefined)
                {
                    return null;
                }

                if (intent.Extras != null)
                {
                    var bundle = intent.Extras.GetParcelable("extendedUri");
                    // The parcelable's string form is parsed back into a Uri and opened read-only
                    // through the content resolver; the descriptor is disposed when the using
                    // block ends.
                    var uri = Android.Net.Uri.Parse(bundle.ToString());
                    using (var parcelFileDescriptor = context.ContentResolver.OpenFileDescriptor(uri, "r"))
                    {
                        var fileInputStream = new FileInputStream(parcelFileDescriptor.FileDescriptor);
                        // The buffer is sized from Available() and filled by one Read call, then
                        // decoded with Encoding.Default.
                        var numBytes = fileInputStream.Available();
                        var bytes = new byte[numBytes];
                        fileInputStream.Read(bytes);
                        fileContent = Encoding.Default.GetString(bytes);
                    }

                    // An empty file is treated as an error, not as a missing result.
                    if (!string.IsNullOrEmpty(fileContent))
                    {
                        _pluginLogger.Log(LoggingLevel.Information, fileContent);
                        return ParseToJson(fileContent);
                    }
                    else
                    {
                        _pluginLogger.Log(LoggingLevel.Error, $"Content from PAX is empty");
                        throw new EFTException(EFTException.EFTErrorCode.InvalidResponse, "Content from PAX is empty");
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                // Every failure in this method, including the empty-content and parse exceptions,
                // is rewrapped as an Unclassified EFTException with the original as inner
                // exception.
                _pluginLogger.Log(LoggingLevel.Error, $"Could not read file from Pax");
                throw new EFTException(EFTException.EFTErrorCode.Unclassified, $"Could not read file from Pax", ex);
            }
        }

        /// <summary>
        /// Deserialises with Newtonsoft.Json's default settings; any parse error is logged and
        /// thrown as InvalidResponse.
        /// </summary>
        private JsonPurchaseResponse ParseToJson(string json)
        {
            try
            {
                return JsonConvert.DeserializeObject<JsonPurchaseResponse>(json);
            }
            catch(Exception ex)
            {
                _pluginLogger.Log(LoggingLevel.Error, $"Could not parse json from PAX");
                throw new EFTException(EFTException.EFTErrorCode.InvalidResponse, $"Could not parse json from PAX", ex);
            }
        }

        /// <summary>
        /// Each character becomes its code in upper-case hex, and the fixed prefix DF8105 plus a
        /// two-digit hex length is put in front: AB gives 4142, length 2, so DF8105024142. An empty
        /// input returns an empty string.
        /// </summary>
        private string ConvertStringToHexTag(string textToConvert)
        {
            _pluginLogger.Log(LoggingLevel.Trace, $"ConvertStringToHexTag");

            var hexadecimalValue = new StringBuilder();
            foreach (var c in textToConvert)
            {
                int charValue = (int)c;
                hexadecimalValue.Append(charValue.ToString("X").ToUpper());
            }

            // The length counts hex digit pairs, which equals the character count only when every
            // character code is between 0x10 and 0xFF; lengths above 255 produce more than two
            // digits.
            var length = hexadecimalValue.Length / 2;
            var lengthHex = length.ToString("X").PadLeft(2, '0');
            var updatedTag = new StringBuilder();
            if (length > 0)
            {
                updatedTag.Append("DF8105");
                updatedTag.Append(lengthHex);
                updatedTag.Append(hexadecimalValue);
            }

            _pluginLogger.Log(LoggingLevel.Debug, String.Format(CultureInfo.InvariantCulture, "Altered text [{0}] to [{1}]", textToConvert, updatedTag.ToString()));

            return updatedTag.ToString();
        }
    }
}
