// Stand-in for Java.Util.UUID of Mono.Android, handed on to System.Guid.
namespace Java.Util
{
    public sealed class UUID : Java.Lang.Object
    {
        readonly Guid guid;

        UUID(Guid guid)
        {
            this.guid = guid;
        }

        public static UUID RandomUUID() => new UUID(Guid.NewGuid());

        public static UUID FromString(string name) => new UUID(Guid.Parse(name));

        public override string ToString() => guid.ToString();
    }
}
