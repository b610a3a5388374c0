// Stand-in for Plugin.Settings.CrossSettings of Xam.Plugins.Settings.
using Plugin.Settings.Abstractions;

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        static readonly ISettings current = new SettingsImplementation();

        public static ISettings Current
        {
            get { return current; }
        }
    }
}
