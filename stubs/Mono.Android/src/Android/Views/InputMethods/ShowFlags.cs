// Stand-in for Android.Views.InputMethods.ShowFlags of Mono.Android.
namespace Android.Views.InputMethods
{
    [Flags]
    public enum ShowFlags
    {
        Implicit = 1,
        Forced = 2
    }
}
