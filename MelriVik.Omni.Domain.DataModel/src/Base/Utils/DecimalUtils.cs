using System.Globalization;

namespace MelriVik.Omni.Domain.DataModel.Base.Utils
{
    public static class DecimalUtils
    {
        /// <summary>
        /// Reads a decimal written with either a point or a comma; text that is not a number gives 0.
        /// </summary>
        public static decimal ParseDecimal(string value)
        {
            decimal.TryParse((value ?? string.Empty).Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture, out decimal result);
            return result;
        }
    }
}
