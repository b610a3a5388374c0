// Stand-in for ZXing.Net.Maui.BarcodeWriter (Android): ZXing.Net encodes, and the bars are set on an
// Android bitmap.
using Android.Graphics;
using ZXing;
using ZXing.Common;

namespace ZXing.Net.Maui
{
    public class BarcodeWriter
    {
        public BarcodeFormat Format { get; set; }

        public EncodingOptions Options { get; set; } = new EncodingOptions();

        public Bitmap Write(string contents)
        {
            var matrix = new BarcodeWriterGeneric { Format = Format, Options = Options }.Encode(contents);
            var bitmap = Bitmap.CreateBitmap(matrix.Width, matrix.Height, Bitmap.Config.Rgb565);
            for (int x = 0; x < matrix.Width; x++)
            {
                for (int y = 0; y < matrix.Height; y++)
                {
                    bitmap.SetPixel(x, y, matrix[x, y] ? Color.Black : Color.White);
                }
            }
            return bitmap;
        }
    }
}
