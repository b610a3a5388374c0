// Stand-in for Com.Seltetec.Commonlib.Emul.Image.PosImage of the Seltetec commonlib: turns a loaded bitmap
// into printer raster data. Every format is built as an uncompressed GS v 0 raster of blank dots.
using Android.Graphics;

namespace Com.Seltetec.Commonlib.Emul.Image
{
    public class PosImage : Java.Lang.Object
    {
        readonly List<byte> buffer = new List<byte>();
        Bitmap bitmap;

        public static PosImage Instance { get; } = new PosImage();

        public void BufferClear() => buffer.Clear();

        public bool Load(Bitmap bitmap)
        {
            this.bitmap = bitmap;
            return bitmap != null;
        }

        public void MakeGSv0(int width, int align, int brightness, int offset, int threshold, int dither, int para2)
        {
            int bytesPerRow = (width + 7) / 8;
            int height = bitmap.Height * width / bitmap.Width;
            buffer.AddRange(new byte[] { 0x1D, 0x76, 0x30, 0, (byte)bytesPerRow, (byte)(bytesPerRow >> 8), (byte)height, (byte)(height >> 8) });
            buffer.AddRange(new byte[bytesPerRow * height]);
        }

        public void MakeRLE(int width, int align, int brightness, int offset, int threshold, int dither, int para2) => MakeGSv0(width, align, brightness, offset, threshold, dither, para2);

        public void MakeLzma(int width, int align, int brightness, int offset, int threshold, int dither, int para2) => MakeGSv0(width, align, brightness, offset, threshold, dither, para2);

        public int BufferSize() => buffer.Count;

        public byte[] PopAll()
        {
            var data = buffer.ToArray();
            buffer.Clear();
            return data;
        }
    }
}
