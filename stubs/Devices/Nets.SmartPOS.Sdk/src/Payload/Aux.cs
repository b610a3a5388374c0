// Stand-in for the Nets SmartPOS SDK's aux values (EU.Nets.Lab.Smartpos.Sdk.Payload): extra data on requests
// and results.
namespace EU.Nets.Lab.Smartpos.Sdk.Payload
{
    public abstract class AuxValue : Java.Lang.Object
    {
    }

    public sealed class AuxString : AuxValue
    {
        public AuxString(string value)
        {
            Value = value;
        }

        public string Value { get; }

        public override string ToString() => Value;
    }

    public sealed class AuxBoolean : AuxValue
    {
        public AuxBoolean(bool value)
        {
            Value = value;
        }

        public bool Value { get; }

        public override string ToString() => Value.ToString();
    }

    public sealed class AuxMap : AuxValue
    {
        public AuxMap(IDictionary<string, AuxValue> value)
        {
            Value = value;
        }

        public IDictionary<string, AuxValue> Value { get; }
    }
}
