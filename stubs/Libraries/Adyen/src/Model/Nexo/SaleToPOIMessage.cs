// Stand-in for the Terminal API message envelope of the Adyen library (Adyen.Model.Nexo): header and payload.
namespace Adyen.Model.Nexo
{
    public class SaleToPOIMessage
    {
        public MessageHeader MessageHeader { get; set; }
        public object MessagePayload { get; set; }
    }

    public class SaleToPOIResponse
    {
        public MessageHeader MessageHeader { get; set; }
        public object MessagePayload { get; set; }
    }

    public class MessageHeader
    {
        public string ProtocolVersion { get; set; }
        public MessageClassType MessageClass { get; set; }
        public MessageCategoryType MessageCategory { get; set; }
        public MessageType MessageType { get; set; }
        public string ServiceID { get; set; }
        public string SaleID { get; set; }
        public string POIID { get; set; }
    }

    public enum MessageClassType
    {
        Service
    }

    public enum MessageCategoryType
    {
        Payment,
        Reversal,
        TransactionStatus
    }

    public enum MessageType
    {
        Request,
        Response
    }

    public class Response
    {
        public ResultType Result { get; set; }
        public ErrorConditionType? ErrorCondition { get; set; }
        public string AdditionalResponse { get; set; }
    }

    /// <summary>
    /// The library's ResultType also has Partial; this stub has only Success and Failure.
    /// </summary>
    public enum ResultType
    {
        Success,
        Failure
    }

    public enum ErrorConditionType
    {
        Refusal,
        NotFound
    }

    public class TransactionIdentification
    {
        public string TransactionID { get; set; }
        public DateTime TimeStamp { get; set; }
    }
}

namespace Adyen.Model.Nexo.Message
{
    public class SaleToPOIRequest : SaleToPOIMessage
    {
    }
}
