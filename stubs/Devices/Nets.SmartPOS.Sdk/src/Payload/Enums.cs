// Stand-in for the Nets SmartPOS SDK's result enums (EU.Nets.Lab.Smartpos.Sdk.Payload).
namespace EU.Nets.Lab.Smartpos.Sdk.Payload
{
    public enum TargetMethod
    {
        Card,
        Cancelled,
        Crash
    }

    public enum PaymentStatus
    {
        Authorised,
        Payed,
        Cancelled,
        Declined,
        NoResult
    }

    public enum RefundStatus
    {
        Refunded,
        Cancelled,
        Declined,
        NoResult,
        MethodUnavailable
    }
}
