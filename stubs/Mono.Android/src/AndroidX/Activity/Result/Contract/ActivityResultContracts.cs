// Stand-in for AndroidX.Activity.Result.Contract.ActivityResultContracts (Xamarin.AndroidX.Activity).
namespace AndroidX.Activity.Result.Contract
{
    public sealed class ActivityResultContracts : Java.Lang.Object
    {
        public sealed class StartActivityForResult : ActivityResultContract
        {
        }
    }
}
