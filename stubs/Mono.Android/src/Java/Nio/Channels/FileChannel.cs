// Stand-in for Java.Nio.Channels.FileChannel of Mono.Android: the stream of an open file.
namespace Java.Nio.Channels
{
    public class FileChannel : Java.Lang.Object
    {
        readonly Stream stream;

        internal FileChannel(Stream stream)
        {
            this.stream = stream;
        }

        public long Size() => stream.Length;

        // Copies count bytes of src, from its current position, to position of this file.
        public long TransferFrom(FileChannel src, long position, long count)
        {
            stream.Position = position;
            var buffer = new byte[count];
            int read = src.stream.Read(buffer, 0, buffer.Length);
            stream.Write(buffer, 0, read);
            return read;
        }

        public void Close() => stream.Dispose();
    }
}
