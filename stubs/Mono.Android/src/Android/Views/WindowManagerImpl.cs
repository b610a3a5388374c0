// Stand-in for Android's window manager (android.view.WindowManagerImpl): views added over the activity,
// which the device shows.
using Android.OS;

namespace Android.Views
{
    internal sealed class WindowManagerImpl : Java.Lang.Object, IWindowManager
    {
        internal readonly List<View> Views = new List<View>();

        public Display DefaultDisplay { get; } = new Display();

        public void AddView(View view, ViewGroup.LayoutParams @params)
        {
            view.LayoutParameters = @params;
            view.Token = new Binder();
            Views.Add(view);
        }

        public void RemoveView(View view)
        {
            view.Token = null;
            Views.Remove(view);
        }

        public void RemoveViewImmediate(View view) => RemoveView(view);
    }
}
