// Stand-in for Java.IO.FileDescriptor of Mono.Android: the open file it stands for.
namespace Java.IO
{
    public sealed class FileDescriptor : Java.Lang.Object
    {
        internal FileDescriptor(Stream stream)
        {
            Stream = stream;
        }

        internal Stream Stream { get; }
    }
}
