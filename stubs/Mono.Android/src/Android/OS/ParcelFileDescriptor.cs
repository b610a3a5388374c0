// Stand-in for Android.OS.ParcelFileDescriptor of Mono.Android: an open file; disposing it closes the file.
namespace Android.OS
{
    public class ParcelFileDescriptor : Java.Lang.Object
    {
        internal ParcelFileDescriptor(Stream stream)
        {
            FileDescriptor = new Java.IO.FileDescriptor(stream);
        }

        public Java.IO.FileDescriptor FileDescriptor { get; }

        public void Close() => FileDescriptor.Stream.Dispose();

        protected override void Dispose(bool disposing)
        {
            FileDescriptor.Stream.Dispose();
        }
    }
}
