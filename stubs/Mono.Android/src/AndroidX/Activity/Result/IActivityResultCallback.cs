// Stand-in for AndroidX.Activity.Result.IActivityResultCallback (Xamarin.AndroidX.Activity).
namespace AndroidX.Activity.Result
{
    public interface IActivityResultCallback : Android.Runtime.IJavaObject
    {
        void OnActivityResult(Java.Lang.Object result);
    }
}
