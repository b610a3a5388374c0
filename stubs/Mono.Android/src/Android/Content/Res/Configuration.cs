// Stand-in for Android.Content.Res.Configuration of Mono.Android.
namespace Android.Content.Res
{
    public class Configuration : Java.Lang.Object
    {
    }
}
