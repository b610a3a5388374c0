/*
 * Holds string constants shared across the plugin: auxiliary data keys, error messages and Nets
 * SDK intent extra keys. EFT tests a returned intent for the PurchaseKey, RefundKey, VoidKey and
 * LastTransactionKey extras to decide how to parse it.
 */
using EU.Nets.Lab.Smartpos.Sdk.Payload;
using MelveDex.Domain.EFT;
using System;

namespace MelveDex.Plugin.Nets.SmartPOS
{
    /// <summary>
    /// Key names are kept as constants so readers and writers use the same spelling. The values
    /// differ in case style, for example "PAN" next to "expiry", and must be used exactly as
    /// written.
    /// </summary>
    internal static class AuxKeys
    {
        internal const string Raw = "raw";
        internal const string Receipt = "receipt";
        internal const string Cause = "cause";
        internal const string StatusDetails = "status_details";
        internal const string StatusDescription = "statusDescription";
        internal const string Type = "type";
        internal const string IsContactless = "is_contactless";
        internal const string IsKeyed = "is_keyed";
        internal const string IsOnlinePIN = "is_online_pin";
        internal const string IsOfflinePIN = "is_offline_pin";
        internal const string IsSignature = "is_signature_required";
        internal const string ResponseCodeHuman = "response_code_human";
        internal const string PAN = "PAN";
        internal const string Expiry = "expiry";
        internal const string ApplicationLabel = "applicationLabel";
        internal const string Result = "result";
        internal const string LSTransactionID = "LSTransactionID";
        internal const string LSVoidTransactionID = "LSVoidTransactionID";
    }
    
    internal static class ErrorMessages
    {
        internal const string LastTransactionFail = "Unable to fetch last transaction.";
        internal const string VoidMissingTransaction = "Could not find last transaction for void.";
    }

    /// <summary>
    /// These extra keys must match the SDK's strings exactly, because EFT looks them up with
    /// Extras.ContainsKey. A mismatched key sends the response to TransactionType.Other or to the
    /// "Could not parse response." exception.
    /// </summary>
    internal static class NetsStrings
    {
        internal const string SALE = "sale";
        internal const string REFUND = "refund";
        internal const string PurchaseKey = "eu.nets.lab.smartpos.sdk.PAYMENT_RESULT_EXTRA";
        internal const string RefundKey = "eu.nets.lab.smartpos.sdk.REFUND_RESULT_EXTRA";
        internal const string VoidKey = "eu.nets.lab.smartpos.sdk.REVERSAL_RESULT";
        internal const string LastTransactionKey = "eu.nets.lab.smartpos.sdk.TRANSACTION_STATUS_RESULT";
        internal const string ZReportKey = "eu.nets.lab.smartpos.sdk.END_OF_DAY_RESULT";
    }
}
