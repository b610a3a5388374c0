// Stand-in for Android.App.TrimMemory of Mono.Android.
namespace Android.App
{
    public enum TrimMemory
    {
        UiHidden = 20
    }
}
