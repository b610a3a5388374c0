// Stand-in for Java.Lang.ICharSequence of Mono.Android.
namespace Java.Lang
{
    public interface ICharSequence : Android.Runtime.IJavaObject
    {
    }
}
