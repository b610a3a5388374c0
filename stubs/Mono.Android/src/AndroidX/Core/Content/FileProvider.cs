// Stand-in for AndroidX.Core.Content.FileProvider (Xamarin.AndroidX.Core): a content link for a file.
using Android.Content;

namespace AndroidX.Core.Content
{
    public class FileProvider : Java.Lang.Object
    {
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file) => Android.Net.Uri.Parse("content://" + authority + "/" + file.Name);
    }
}
