// Stand-in for AndroidX.Core.App.ActivityCompat (Xamarin.AndroidX.Core): the device answers permission
// requests as its settings say.
namespace AndroidX.Core.App
{
    public class ActivityCompat : AndroidX.Core.Content.ContextCompat
    {
        public static void RequestPermissions(Android.App.Activity activity, string[] permissions, int requestCode)
        {
            AndroidHost.Device.RequestPermissions(permissions, (p, results) => activity.OnRequestPermissionsResult(requestCode, p, results));
        }

        // True after the user refused a permission once.
        public static bool ShouldShowRequestPermissionRationale(Android.App.Activity activity, string permission) => AndroidHost.Device.DeniedPermissions.Contains(permission);
    }
}
