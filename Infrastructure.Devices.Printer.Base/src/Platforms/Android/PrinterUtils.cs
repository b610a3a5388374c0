using Android.Graphics;
using System;
using System.Text.RegularExpressions;

namespace Infrastructure.Devices.Printer.Base.Platforms.Android
{
    public class PrinterUtils
    {
        /// <summary>
        /// Accepts either a data URI, for example "data:image/png;base64,&lt;payload&gt;", or a
        /// bare base64 string.
        /// </summary>
        public static Bitmap ConvertBase64ToBitmap(string base64String)
        {
            // Regular expression to extract the data type and base64 string.
            var match = Regex.Match(base64String, @"data:(?<type>.+?);base64,(?<data>.+)");
            string type = match.Groups["type"].Value;
            string data = match.Groups["data"].Value;

            // If the string doesn't have the "data:image/*;base64," prefix, assume it's already base64.
            if (String.IsNullOrEmpty(data))
            {
                data = base64String;
            }

            // Convert base64 string to a byte array
            var imageBytes = global::Android.Util.Base64.Decode(data, global::Android.Util.Base64Flags.Default);

            // Convert the byte array to a Bitmap
            return BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
        }
    }
}
