// Stand-in for Java.IO.FileOutputStream of Mono.Android: writes a new file.
namespace Java.IO
{
    public class FileOutputStream : Java.Lang.Object
    {
        readonly Stream stream;

        public FileOutputStream(File file)
        {
            stream = System.IO.File.Create(file.Path);
        }

        public Java.Nio.Channels.FileChannel Channel => new Java.Nio.Channels.FileChannel(stream);
    }
}
