// Stand-in for Android.Views.IMenuItem of Mono.Android.
namespace Android.Views
{
    public interface IMenuItem : Android.Runtime.IJavaObject
    {
        int ItemId { get; }
        string Title { get; }
        bool IsVisible { get; }
        IMenuItem SetTitle(string title);
        IMenuItem SetTitle(int titleRes);
        IMenuItem SetVisible(bool visible);
        IMenuItem SetIcon(int iconRes);
        void SetShowAsAction(ShowAsAction actionEnum);
    }
}
