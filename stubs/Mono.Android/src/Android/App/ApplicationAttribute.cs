// Stand-in for Android.App.ApplicationAttribute of Mono.Android: marks the class the device creates first.
namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
    }
}
