// Stand-in for Android.Graphics.Bitmap of Mono.Android: a width, a height and the pixels set on it.
namespace Android.Graphics
{
    public sealed class Bitmap : Java.Lang.Object
    {
        readonly Color[] pixels;

        internal Bitmap(int width, int height)
        {
            Width = width;
            Height = height;
            pixels = new Color[width * height];
        }

        public int Width { get; }

        public int Height { get; }

        public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap(width, height);

        /// <summary>
        /// No pixels are copied from the source, so the result is blank, unlike Android's scaled
        /// copy.
        /// </summary>
        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter) => new Bitmap(dstWidth, dstHeight);

        public void SetPixel(int x, int y, Color color) => pixels[y * Width + x] = color;

        public sealed class Config : Java.Lang.Object
        {
            public static Config Rgb565 { get; } = new Config();
        }
    }
}
