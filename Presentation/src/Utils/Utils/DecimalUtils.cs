using Android.Content;

namespace Presentation.Utils.Utils
{
    public static class DecimalUtils
    {
        /// <summary>
        /// Number format with as many decimals as the store currency has (2 when unknown).
        /// </summary>
        public static string GetDecimalFormat(Context context)
        {
            return "N" + (AppData.TerminalGetCurrent(context).Store?.Currency?.DecimalPlaces ?? 2);
        }
    }
}
