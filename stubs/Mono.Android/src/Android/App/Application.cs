// Stand-in for Android.App.Application of Mono.Android. The device sets the running app; without one a
// plain application context serves (tests). The base OnTrimMemory tells the device the app has handled it.
using Android.Content;
using Android.Runtime;

namespace Android.App
{
    public class Application : ContextWrapper
    {
        static Context context;

        public Application()
        {
        }

        protected Application(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public static Context Context
        {
            get => context ??= new Application();
            internal set => context = value;
        }

        public virtual void OnCreate()
        {
        }

        public virtual void OnTerminate()
        {
        }

        public virtual void OnTrimMemory([GeneratedEnum] TrimMemory level)
        {
            AndroidHost.Device.TrimMemoryHandled();
        }
    }
}
