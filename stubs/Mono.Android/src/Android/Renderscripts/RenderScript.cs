// Stand-in for Android.Renderscripts.RenderScript of Mono.Android; the app imports the namespace only.
namespace Android.Renderscripts
{
    public class RenderScript : Java.Lang.Object
    {
    }
}
