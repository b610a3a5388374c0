// Stand-in for Android.Views.GravityFlags of Mono.Android.
namespace Android.Views
{
    [Flags]
    public enum GravityFlags
    {
        Right = 5,
        Center = 17,
        Top = 48
    }
}
