// Stand-in for Android.Util.IAttributeSet of Mono.Android: the attributes of a layout element.
namespace Android.Util
{
    public interface IAttributeSet : Android.Runtime.IJavaObject
    {
    }
}
