// Stand-in for Android.Text.IEditable of Mono.Android.
namespace Android.Text
{
    public interface IEditable : Java.Lang.ICharSequence
    {
    }
}
