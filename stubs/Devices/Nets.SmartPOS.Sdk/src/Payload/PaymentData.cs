// Stand-in for the Nets SmartPOS SDK's PaymentData and RefundData (EU.Nets.Lab.Smartpos.Sdk.Payload): what the
// POS asks the payment app for; amounts in minor units.
using Android.OS;
using Java.Util;
using Newtonsoft.Json;

namespace EU.Nets.Lab.Smartpos.Sdk.Payload
{
    [JsonObject(MemberSerialization.OptIn)]
    public abstract class TransactionData<TData> : Java.Lang.Object, IParcelable where TData : TransactionData<TData>, new()
    {
        [JsonProperty]
        string uuid;

        public UUID Uuid => UUID.FromString(uuid);

        [JsonProperty]
        public long Amount { get; private set; }

        [JsonProperty]
        public long Vat { get; private set; }

        [JsonProperty]
        public string Currency { get; private set; }

        [JsonProperty]
        public IDictionary<string, AuxValue> Aux { get; private set; } = new Dictionary<string, AuxValue>();

        public abstract class DataBuilder<TBuilder> : Java.Lang.Object where TBuilder : DataBuilder<TBuilder>
        {
            protected readonly TData data = new TData();

            public TBuilder AddUuid(UUID uuid)
            {
                data.uuid = uuid.ToString();
                return (TBuilder)this;
            }

            public TBuilder AddAmount(long amount)
            {
                data.Amount = amount;
                return (TBuilder)this;
            }

            public TBuilder AddVat(long vat)
            {
                data.Vat = vat;
                return (TBuilder)this;
            }

            public TBuilder AddCurrency(string currency)
            {
                data.Currency = currency;
                return (TBuilder)this;
            }

            public TBuilder AddAux(IDictionary<string, AuxValue> aux)
            {
                data.Aux = aux;
                return (TBuilder)this;
            }

            public TData Build() => data;
        }
    }

    public sealed class PaymentData : TransactionData<PaymentData>
    {
        public sealed class Builder : DataBuilder<Builder>
        {
        }
    }

    public sealed class RefundData : TransactionData<RefundData>
    {
        [JsonProperty]
        public TargetMethod Method { get; private set; }

        public sealed class Builder : DataBuilder<Builder>
        {
            public Builder AddMethod(TargetMethod method)
            {
                data.Method = method;
                return this;
            }
        }
    }
}
