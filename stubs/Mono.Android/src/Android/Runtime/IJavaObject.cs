// Stand-in for Android.Runtime.IJavaObject of Mono.Android.
namespace Android.Runtime
{
    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }
}
