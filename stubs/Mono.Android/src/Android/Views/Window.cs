// Stand-in for Android.Views.Window of Mono.Android: keeps the flags the app sets (the device shows
// KeepScreenOn) and the views added over the activity.
using Android.App;

namespace Android.Views
{
    public class Window : Java.Lang.Object
    {
        readonly Activity activity;

        internal Window(Activity activity)
        {
            this.activity = activity;
            WindowManager = new WindowManagerImpl();
        }

        public WindowManagerFlags Flags { get; private set; }

        public IWindowManager WindowManager { get; }

        public View DecorView => activity.Content ?? new View(activity);

        public void AddFlags(WindowManagerFlags flags) => Flags |= flags;

        public void ClearFlags(WindowManagerFlags flags) => Flags &= ~flags;

        public void SetBackgroundDrawableResource(int resId)
        {
        }
    }
}
