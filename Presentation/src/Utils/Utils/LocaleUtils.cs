using System.Globalization;
using Android.App;
using Android.Content;

namespace Presentation.Utils.Utils
{
    /// <summary>
    /// Keeps the chosen language in the preferences and applies it to the app's culture.
    /// </summary>
    public static class LocaleUtils
    {
        public class Language
        {
            public string Code { get; set; }
        }

        public static Language DefaultLanguage { get; } = new Language { Code = "en" };

        public static bool IsLanguageSet(Context context)
        {
            return !string.IsNullOrEmpty(PreferenceUtils.GetString(context, "Language", ""));
        }

        public static void SetLocale(Context context, string code)
        {
            PreferenceUtils.SetString(context, "Language", code);
            CultureInfo.CurrentUICulture = new CultureInfo(code);
        }

        /// <summary>
        /// Applies the stored language to a screen that is being created.
        /// </summary>
        public static void OnCreate(Activity activity)
        {
            string code = PreferenceUtils.GetString(activity, "Language", "");
            if (!string.IsNullOrEmpty(code))
            {
                CultureInfo.CurrentUICulture = new CultureInfo(code);
            }
        }
    }
}
