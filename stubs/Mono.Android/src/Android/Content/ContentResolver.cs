// Stand-in for Android.Content.ContentResolver of Mono.Android: opens file:// links, the one kind of link
// Android opens without a content provider.
namespace Android.Content
{
    public class ContentResolver : Java.Lang.Object
    {
        public Android.OS.ParcelFileDescriptor OpenFileDescriptor(Android.Net.Uri uri, string mode)
        {
            if (uri.Scheme != "file")
            {
                throw new FileNotFoundException("No content provider: " + uri);
            }
            return new Android.OS.ParcelFileDescriptor(mode == "r" ? File.OpenRead(uri.Path) : File.Open(uri.Path, FileMode.OpenOrCreate));
        }
    }
}
