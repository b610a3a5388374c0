namespace Presentation.Utils.Utils
{
    /// <summary>
    /// Writes to the device log only; entries kept for the log screen go through Logger.
    /// </summary>
    public static class LogUtils
    {
        private const string Tag = "MelriVikPos";

        public static void Log(string message)
        {
            Android.Util.Log.Debug(Tag, message ?? string.Empty);
        }
    }
}
