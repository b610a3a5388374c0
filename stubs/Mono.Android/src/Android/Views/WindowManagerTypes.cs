// Stand-in for Android.Views.WindowManagerTypes of Mono.Android.
namespace Android.Views
{
    public enum WindowManagerTypes
    {
        ApplicationPanel = 1000
    }
}
