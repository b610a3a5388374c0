// Stand-in for Android.Content.IDialogInterface of Mono.Android.
namespace Android.Content
{
    public interface IDialogInterface : Android.Runtime.IJavaObject
    {
        void Cancel();
        void Dismiss();
    }
}
