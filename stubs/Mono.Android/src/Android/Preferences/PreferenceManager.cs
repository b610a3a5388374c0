// Stand-in for Android.Preferences.PreferenceManager of Mono.Android.
using Android.Content;

namespace Android.Preferences
{
    public static class PreferenceManager
    {
        public static ISharedPreferences GetDefaultSharedPreferences(Context context)
        {
            // Ignores the context and names the file from the device's package name.
            return Android.App.SharedPreferencesImpl.Open(AndroidHost.Device.PackageName + "_preferences");
        }
    }
}
