// Stand-in for the Nets SmartPOS SDK's TransactionStatusRequest (EU.Nets.Lab.Smartpos.Sdk.Payload): asks the
// payment app for the result of its last payment or refund.
using Android.OS;

namespace EU.Nets.Lab.Smartpos.Sdk.Payload
{
    public sealed class TransactionStatusRequest : Java.Lang.Object, IParcelable
    {
        public enum TransactionStatusRequestType
        {
            PaymentRefund
        }

        public enum TransactionStatusRequestInfo
        {
            Result
        }

        public TransactionStatusRequestType Type { get; private set; }

        public TransactionStatusRequestInfo Info { get; private set; }

        public sealed class Builder : Java.Lang.Object
        {
            readonly TransactionStatusRequest request = new TransactionStatusRequest();

            public Builder AddType(TransactionStatusRequestType type)
            {
                request.Type = type;
                return this;
            }

            public Builder AddInfo(TransactionStatusRequestInfo info)
            {
                request.Info = info;
                return this;
            }

            public TransactionStatusRequest Build() => request;
        }
    }
}
