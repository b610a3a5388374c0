/*
 * Gives typed access to the context's default shared preferences: getters return the given default
 * for an absent key, and each setter writes one key in its own edit.
 */
using Android.Content;
using Android.Preferences;

namespace Presentation.Utils.Utils
{
    /// <summary>
    /// Reads and writes the app settings in the default shared preferences, where provisioning
    /// (store id, terminal id, server URL) puts them too.
    /// </summary>
    public static class PreferenceUtils
    {
        private static ISharedPreferences Preferences(Context context)
        {
            return PreferenceManager.GetDefaultSharedPreferences(context);
        }

        public static bool GetBool(Context context, string key, bool defaultValue = false)
        {
            return Preferences(context).GetBoolean(key, defaultValue);
        }

        public static int GetInt(Context context, string key, int defaultValue = 0)
        {
            // A key stored under another type makes the Android getter throw ClassCastException
            // instead of giving the default.
            return Preferences(context).GetInt(key, defaultValue);
        }

        public static string GetString(Context context, string key, string defaultValue = "")
        {
            return Preferences(context).GetString(key, defaultValue);
        }

        public static void SetBool(Context context, string key, bool value)
        {
            // Apply updates memory at once and disk in the background, so a getter called right
            // after already sees the value.
            Preferences(context).Edit().PutBoolean(key, value).Apply();
        }

        public static void SetInt(Context context, string key, int value)
        {
            Preferences(context).Edit().PutInt(key, value).Apply();
        }

        public static void SetString(Context context, string key, string value)
        {
            Preferences(context).Edit().PutString(key, value).Apply();
        }
    }
}
