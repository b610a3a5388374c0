// Stand-in for Android.Views.IMenuItem of Mono.Android.
namespace Android.Views
{
    public interface IMenuItem : Android.Runtime.IJavaObject
    {
        int ItemId { get; }
        string Title { get; }
        IMenuItem SetTitle(string title);
        IMenuItem SetTitle(int titleRes);
    }
}
