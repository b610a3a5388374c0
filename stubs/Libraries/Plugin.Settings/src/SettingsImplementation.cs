// Stand-in for Xam.Plugins.Settings' Android implementation: the values live in the application's
// default shared preferences.
using Android.App;
using Android.Content;
using Android.Preferences;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings
{
    internal class SettingsImplementation : ISettings
    {
        static ISharedPreferences Preferences
        {
            get { return PreferenceManager.GetDefaultSharedPreferences(Application.Context); }
        }

        public bool GetValueOrDefault(string key, bool defaultValue) => Preferences.GetBoolean(key, defaultValue);

        public int GetValueOrDefault(string key, int defaultValue) => Preferences.GetInt(key, defaultValue);

        public string GetValueOrDefault(string key, string defaultValue) => Preferences.GetString(key, defaultValue);

        public bool AddOrUpdateValue(string key, bool value) => Preferences.Edit().PutBoolean(key, value).Commit();

        public bool AddOrUpdateValue(string key, int value) => Preferences.Edit().PutInt(key, value).Commit();

        public bool AddOrUpdateValue(string key, string value) => Preferences.Edit().PutString(key, value).Commit();
    }
}
