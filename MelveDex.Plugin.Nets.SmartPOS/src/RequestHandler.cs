/*
 * Turns plugin purchase, refund and void requests into Nets SmartPOS SDK payloads, and builds a
 * status query for the last payment or refund. Each payload gets a fresh random UUID, amounts
 * converted from decimal to whole minor units, the currency code's name, and an aux map holding
 * the request's TransactionId under "LSTransactionID". ResponseHandler reads that key back out of
 * result aux data. A void is sent as a card refund of its total, with no VAT.
 */
using MelveDex.Domain;
using MelveDex.Domain.EFT;
using System.Collections.Generic;
using EU.Nets.Lab.Smartpos.Sdk.Payload;
using Java.Util;

namespace MelveDex.Plugin.Nets.SmartPOS
{
    internal static class RequestHandler
    {
        internal static TransactionStatusRequest ConstructGetLastTransactionRequest(PluginLogger pluginLogger)
        {
            pluginLogger.Log(LoggingLevel.Trace, "ConstructGetLastTransactionRequest()");

            // Asks for the result of the latest payment or refund.
            // ResponseHandler.ConstructLastTransactionResponse accepts either result type.
            return new TransactionStatusRequest.Builder()
                .AddType(TransactionStatusRequest.TransactionStatusRequestType.PaymentRefund)
                .AddInfo(TransactionStatusRequest.TransactionStatusRequestInfo.Result)
                .Build();
        }

        internal static PaymentData ConstructPurchaseRequest(PurchaseRequest request, PluginLogger pluginLogger)
        {
            pluginLogger.Log(LoggingLevel.Trace, "ConstructPurchaseRequest()");

            long amount = FormatRequestAmount(request.AmountBreakdown.TotalAmount);
            long vat = FormatRequestAmount(request.AmountBreakdown.TaxAmount);

            Dictionary<string, AuxValue> auxDict = CreateAuxDict(
                key: "LSTransactionID",
                value: request.TransactionId,
                pluginLogger: pluginLogger);

            // RandomUUID runs on every call, so two payloads built from the same request carry
            // different UUIDs.
            return new PaymentData.Builder()
                .AddUuid(UUID.RandomUUID())
                .AddAmount(amount)
                .AddVat(vat)
                .AddCurrency(request.AmountBreakdown.CurrencyCode.ToString())
                .AddAux(auxDict)
                .Build();
        }

        internal static RefundData ConstructRefundRequest(RefundRequest request, PluginLogger pluginLogger)
        {
            pluginLogger.Log(LoggingLevel.Trace, "ConstructRefundRequest(RefundRequest)");

            long amount = FormatRequestAmount(request.AmountBreakdown.TotalAmount);
            long vat = FormatRequestAmount(request.AmountBreakdown.TaxAmount);

            Dictionary<string, AuxValue> auxDict = CreateAuxDict(
                key: "LSTransactionID",
                value: request.TransactionId,
                pluginLogger: pluginLogger);

            return new RefundData.Builder()
                .AddUuid(UUID.RandomUUID())
                .AddAmount(amount)
                .AddVat(vat)
                .AddCurrency(request.AmountBreakdown.CurrencyCode.ToString())
                .AddAux(auxDict)
                .AddMethod(TargetMethod.Card)
                .Build();
        }

        internal static RefundData ConstructRefundRequest(VoidRequest request, PluginLogger pluginLogger)
        {
            pluginLogger.Log(LoggingLevel.Trace, "ConstructRefundRequest(VoidRequest)");

            // Only the total is converted for a void; no VAT is added to this payload.
            long amount = FormatRequestAmount(request.AmountBreakdown.TotalAmount);

            Dictionary<string, AuxValue> auxDict = CreateAuxDict(
                key: "LSTransactionID",
                value: request.TransactionId,
                pluginLogger: pluginLogger);

            return new RefundData.Builder()
                .AddUuid(UUID.RandomUUID())
                .AddAmount(amount)
                .AddCurrency(request.AmountBreakdown.CurrencyCode.ToString())
                .AddAux(auxDict)
                .AddMethod(TargetMethod.Card)
                .Build();
        }

        private static Dictionary<string, AuxValue> CreateAuxDict(
            string key,
            string value,
            PluginLogger pluginLogger)
        {
            pluginLogger.Log(LoggingLevel.Trace, $"CreateAuxDict. Key: {key} Value: {value}");

            var auxDict = new Dictionary<string, AuxValue>();
            // This single entry is the only aux data sent, and the response side looks up the
            // transaction id under the same key.
            auxDict.Add(key, new AuxString(value));

            return auxDict;
        }


        /// <summary>
        /// Converts a decimal amount to the minor-unit amount used by the Nets SDK
        /// </summary>
        private static long FormatRequestAmount(decimal amount)
        {
            // Multiplies by 100 and casts, which truncates toward zero: 12.34 gives 1234, and
            // 12.345 also gives 1234. A product outside long's range makes the decimal-to-long
            // cast throw OverflowException.
            return (long)(amount * 100);
        }
    }
}
