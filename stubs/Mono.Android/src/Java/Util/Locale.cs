// Stand-in for Java.Util.Locale of Mono.Android.
namespace Java.Util
{
    /// <summary>
    /// Only Us can be obtained.
    /// </summary>
    public sealed class Locale : Java.Lang.Object
    {
        readonly string name;

        Locale(string name)
        {
            this.name = name;
        }

        public static Locale Us { get; } = new Locale("en_US");

        public override string ToString() => name;
    }
}
