// Stand-in for Android.Runtime.JNINativeWrapper of Mono.Android: the delegate is handed back as it is.
namespace Android.Runtime
{
    public static class JNINativeWrapper
    {
        public static Delegate CreateDelegate(Delegate dlg) => dlg;
    }
}
