// Stand-in for AndroidX.Activity.ComponentActivity (Xamarin.AndroidX.Activity).
using AndroidX.Activity.Result;
using AndroidX.Activity.Result.Contract;

namespace AndroidX.Activity
{
    public class ComponentActivity : Android.App.Activity
    {
        public ActivityResultLauncher RegisterForActivityResult(ActivityResultContract contract, IActivityResultCallback callback) => new ActivityResultLauncher(contract, callback);
    }
}
