// Stand-in for Android.Icu.Util.Calendar of Mono.Android; the app imports the namespace only.
namespace Android.Icu.Util
{
    public abstract class Calendar : Java.Lang.Object
    {
    }
}
