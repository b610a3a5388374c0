// Stand-in for Xamarin.Essentials.SecureStorage on Android: the values sit in the app's shared preferences
// "<package>.xamarinessentials" as on Android, here without the encryption.
using Android.Content;

namespace Xamarin.Essentials
{
    public static class SecureStorage
    {
        static ISharedPreferences Preferences => Android.App.Application.Context.GetSharedPreferences(AndroidHost.Device.PackageName + ".xamarinessentials", FileCreationMode.Private);

        public static Task<string> GetAsync(string key) => Task.FromResult(Preferences.GetString(key, null));

        public static Task SetAsync(string key, string value)
        {
            Preferences.Edit().PutString(key, value).Apply();
            return Task.CompletedTask;
        }
    }
}
