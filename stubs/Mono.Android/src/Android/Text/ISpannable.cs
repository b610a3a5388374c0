// Stand-in for Android.Text.ISpannable of Mono.Android.
namespace Android.Text
{
    public interface ISpannable : Java.Lang.ICharSequence
    {
    }
}
