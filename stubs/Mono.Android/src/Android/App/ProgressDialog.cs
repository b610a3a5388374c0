// Stand-in for Android.App.ProgressDialog of Mono.Android.
using Android.Content;
using Android.Runtime;

namespace Android.App
{
    public class ProgressDialog : Dialog
    {
        string message;

        public ProgressDialog(Context context) : base(context)
        {
        }

        public ProgressDialog(Context context, int theme) : base(context, theme)
        {
        }

        protected ProgressDialog(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public void SetMessage(string message) => this.message = message;

        internal override string Describe() => "progress: " + message;
    }
}
