// Stand-in for AndroidX.Activity.Result.Contract.ActivityResultContract (Xamarin.AndroidX.Activity).
namespace AndroidX.Activity.Result.Contract
{
    /// <summary>
    /// Empty here, while the library's class declares abstract CreateIntent and ParseResult.
    /// </summary>
    public abstract class ActivityResultContract : Java.Lang.Object
    {
    }
}
