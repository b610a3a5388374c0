// Stand-in for Android.App.Dialog of Mono.Android: a window over the activity; the device shows the dialogs
// that are up, top last, and sends typed input to the top one.
using Android.Content;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public class Dialog : Java.Lang.Object
    {
        internal View Content;
        internal bool Cancelable = true;

        public Dialog(Context context)
        {
            Context = context;
        }

        public Dialog(Context context, int themeResId) : this(context)
        {
        }

        protected Dialog(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public Context Context { get; }

        public bool IsShowing { get; private set; }

        public void SetCancelable(bool flag) => Cancelable = flag;

        public View FindViewById(int id) => Content?.FindViewById(id);

        public virtual void Show()
        {
            if (!IsShowing)
            {
                IsShowing = true;
                AndroidHost.Device.Show(this);
            }
        }

        public virtual void Dismiss()
        {
            if (IsShowing)
            {
                IsShowing = false;
                AndroidHost.Device.Hide(this);
            }
        }

        public virtual void Hide() => Dismiss();

        public virtual void Cancel() => Dismiss();

        // The dialog's lines on the device's screen, and its buttons.
        internal virtual string Describe() => GetType().Name;

        internal virtual bool PressButton(string which) => false;
    }
}
