// Stand-in for Android.Views.Surface of Mono.Android (nothing is drawn here).
namespace Android.Views
{
    public class Surface : Java.Lang.Object
    {
    }
}
