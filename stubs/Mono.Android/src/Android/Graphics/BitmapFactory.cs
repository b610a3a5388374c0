// Stand-in for Android.Graphics.BitmapFactory of Mono.Android. It reads a PNG's size from its header;
// other data does not decode (null, as on Android).
namespace Android.Graphics
{
    public static class BitmapFactory
    {
        static readonly byte[] PngSignature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            var png = data.AsSpan(offset, length);
            if (length < 24 || !png.StartsWith(PngSignature))
            {
                return null;
            }
            return new Bitmap(System.Buffers.Binary.BinaryPrimitives.ReadInt32BigEndian(png.Slice(16)), System.Buffers.Binary.BinaryPrimitives.ReadInt32BigEndian(png.Slice(20)));
        }
    }
}
