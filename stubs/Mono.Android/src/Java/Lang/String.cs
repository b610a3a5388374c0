// Stand-in for Java.Lang.String of Mono.Android.
namespace Java.Lang
{
    public sealed class String : Object, ICharSequence
    {
        public String(string value)
        {
            Value = value;
        }
    }
}
