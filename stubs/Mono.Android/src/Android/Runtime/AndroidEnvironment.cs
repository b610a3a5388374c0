// Stand-in for Android.Runtime.AndroidEnvironment of Mono.Android: the device's UI thread raises
// UnhandledExceptionRaiser for an exception the app did not catch.
namespace Android.Runtime
{
    public static class AndroidEnvironment
    {
        public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;

        internal static void Raise(RaiseThrowableEventArgs args)
        {
            UnhandledExceptionRaiser?.Invoke(null, args);
        }
    }
}
