// Stand-in for AndroidX.Activity.Result.ActivityResultLauncher (Xamarin.AndroidX.Activity): starts the intent
// and hands the callback the result when the started activity finishes.
using Android.Content;
using AndroidX.Activity.Result.Contract;

namespace AndroidX.Activity.Result
{
    public class ActivityResultLauncher : Java.Lang.Object
    {
        readonly IActivityResultCallback callback;

        internal ActivityResultLauncher(ActivityResultContract contract, IActivityResultCallback callback)
        {
            this.callback = callback;
        }

        public void Launch(Java.Lang.Object input)
        {
            AndroidHost.Device.StartActivity((Intent)input, (code, data) => callback.OnActivityResult(new ActivityResult((int)code, data)));
        }
    }
}
