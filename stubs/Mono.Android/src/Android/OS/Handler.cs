// Stand-in for Android.OS.Handler of Mono.Android: posts to the device's UI thread.
namespace Android.OS
{
    public class Handler : Java.Lang.Object
    {
        public Handler()
        {
        }

        public Handler(Looper looper)
        {
        }

        public bool Post(Action action)
        {
            AndroidHost.UiThread.Post(action);
            return true;
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            AndroidHost.UiThread.PostDelayed(action, delayMillis);
            return true;
        }
    }
}
