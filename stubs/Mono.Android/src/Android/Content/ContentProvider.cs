// Stand-in for Android.Content.ContentProvider of Mono.Android.
namespace Android.Content
{
    public abstract class ContentProvider : Java.Lang.Object
    {
    }
}
