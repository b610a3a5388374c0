// Stand-in for the Terminal API payment, reversal and transaction-status messages of the Adyen library
// (Adyen.Model.Nexo): the members the payment requests and replies carry.
namespace Adyen.Model.Nexo
{
    public class PaymentRequest
    {
        public SaleData SaleData { get; set; }
        public PaymentTransaction PaymentTransaction { get; set; }
        public PaymentData PaymentData { get; set; }
    }

    public class SaleData
    {
        public TransactionIdentification SaleTransactionID { get; set; }
    }

    public class PaymentTransaction
    {
        public AmountsReq AmountsReq { get; set; }
    }

    public class AmountsReq
    {
        public string Currency { get; set; }
        public decimal? RequestedAmount { get; set; }
    }

    public class PaymentData
    {
        public PaymentType? PaymentType { get; set; }
    }

    /// <summary>
    /// The library's PaymentType has more values, such as OneTimeReservation and Completion; this
    /// stub has only Normal and Refund.
    /// </summary>
    public enum PaymentType
    {
        Normal,
        Refund
    }

    public class PaymentResponse
    {
        public Response Response { get; set; }
        public SaleData SaleData { get; set; }
        public POIData POIData { get; set; }
        public PaymentResult PaymentResult { get; set; }
        public PaymentReceipt[] PaymentReceipt { get; set; }
    }

    public class POIData
    {
        public TransactionIdentification POITransactionID { get; set; }
    }

    public class PaymentResult
    {
        public PaymentType? PaymentType { get; set; }
        public AmountsResp AmountsResp { get; set; }
        public PaymentInstrumentData PaymentInstrumentData { get; set; }
    }

    public class AmountsResp
    {
        public string Currency { get; set; }
        public decimal? AuthorizedAmount { get; set; }
    }

    public class PaymentInstrumentData
    {
        public CardData CardData { get; set; }
    }

    public class CardData
    {
        public string PaymentBrand { get; set; }
        public string MaskedPan { get; set; }
    }

    public class PaymentReceipt
    {
        public DocumentQualifierType DocumentQualifier { get; set; }
        public OutputContent OutputContent { get; set; }
    }

    public enum DocumentQualifierType
    {
        CashierReceipt,
        CustomerReceipt
    }

    public class OutputContent
    {
        public OutputText[] OutputText { get; set; }
    }

    // A receipt line as Adyen sends it: "key=...&name=...&value=...", percent-encoded.
    public class OutputText
    {
        public string Text { get; set; }
    }

    public class ReversalRequest
    {
        public OriginalPOITransaction OriginalPOITransaction { get; set; }
        public ReversalReasonType ReversalReason { get; set; }
    }

    public class OriginalPOITransaction
    {
        public TransactionIdentification POITransactionID { get; set; }
    }

    public enum ReversalReasonType
    {
        MerchantCancel
    }

    public class ReversalResponse
    {
        public Response Response { get; set; }
        public POIData POIData { get; set; }
        public PaymentReceipt[] PaymentReceipt { get; set; }
    }

    // Without a message reference it asks for the last transaction.
    public class TransactionStatusRequest
    {
    }

    public class TransactionStatusResponse
    {
        public Response Response { get; set; }
        public RepeatedMessageResponse RepeatedMessageResponse { get; set; }
    }

    public class RepeatedMessageResponse
    {
        public MessageHeader MessageHeader { get; set; }
        public RepeatedResponseMessageBody RepeatedResponseMessageBody { get; set; }
    }

    public class RepeatedResponseMessageBody
    {
        public PaymentResponse PaymentResponse { get; set; }
        public ReversalResponse ReversalResponse { get; set; }
    }
}
