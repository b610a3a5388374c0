// Stand-in for Java.IO.FileInputStream of Mono.Android, reading the file a FileDescriptor stands for.
namespace Java.IO
{
    public class FileInputStream : Java.Lang.Object
    {
        readonly Stream stream;

        public FileInputStream(FileDescriptor fdObj)
        {
            stream = fdObj.Stream;
        }

        public FileInputStream(File file)
        {
            stream = System.IO.File.OpenRead(file.Path);
        }

        public Java.Nio.Channels.FileChannel Channel => new Java.Nio.Channels.FileChannel(stream);

        public int Available() => (int)(stream.Length - stream.Position);

        public int Read(byte[] b)
        {
            int read = stream.Read(b, 0, b.Length);
            return read == 0 && b.Length > 0 ? -1 : read;
        }
    }
}
