// Stand-in for Android.Views.KeyEvent of Mono.Android.
namespace Android.Views
{
    public class KeyEvent : Java.Lang.Object
    {
        public KeyEventActions Action { get; }
    }
}
