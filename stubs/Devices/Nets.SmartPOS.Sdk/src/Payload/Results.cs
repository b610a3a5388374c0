// Stand-in for the Nets SmartPOS SDK's results (EU.Nets.Lab.Smartpos.Sdk.Payload): what the payment app sends
// back, carrying the request's data, the outcome and the result's aux values (receipt, raw, cause...).
using Android.OS;
using Java.Util;

namespace EU.Nets.Lab.Smartpos.Sdk.Payload
{
    public interface ITransactionPayload : Android.Runtime.IJavaObject
    {
    }

    public interface IResultPayload : ITransactionPayload
    {
        IDictionary<string, AuxValue> Aux { get; }
    }

    public sealed class PaymentResult : Java.Lang.Object, IResultPayload, IParcelable
    {
        public PaymentResult(PaymentData data, PaymentStatus status, TargetMethod method, IDictionary<string, AuxValue> aux)
        {
            Data = data;
            Status = status;
            Method = method;
            Aux = aux;
        }

        public PaymentData Data { get; }

        public UUID Uuid => Data.Uuid;

        public long EpochTimestamp { get; } = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

        public PaymentStatus Status { get; }

        public TargetMethod Method { get; }

        public IDictionary<string, AuxValue> Aux { get; }

        public override string ToString() => $"PaymentResult(uuid={Uuid}, amount={Data.Amount}, status={Status})";
    }

    public sealed class RefundResult : Java.Lang.Object, IResultPayload, IParcelable
    {
        public RefundResult(RefundData data, RefundStatus status, TargetMethod method, IDictionary<string, AuxValue> aux)
        {
            Data = data;
            Status = status;
            Method = method;
            Aux = aux;
        }

        public RefundData Data { get; }

        public UUID Uuid => Data.Uuid;

        public long EpochTimestamp { get; } = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

        public RefundStatus Status { get; }

        public TargetMethod Method { get; }

        public IDictionary<string, AuxValue> Aux { get; }

        public override string ToString() => $"RefundResult(uuid={Uuid}, amount={Data.Amount}, status={Status})";
    }
}
