// Stand-in for Android.OS.IParcelable of Mono.Android. Here a parcelable goes in a Bundle as the object itself.
namespace Android.OS
{
    public interface IParcelable : Android.Runtime.IJavaObject
    {
    }
}
