// Stand-in for Android.Views.Keycode of Mono.Android.
namespace Android.Views
{
    public enum Keycode
    {
        VolumeUp = 24,
        VolumeDown = 25
    }
}
