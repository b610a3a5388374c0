/*
 * Makes the Android progress dialog uncancellable by the user and remembers a dismissal request
 * even when the dialog is not showing.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Presentation.Dialogs
{
    public class PosProgressDialog : ProgressDialog
    {
        protected PosProgressDialog(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Init();
        }

        public PosProgressDialog(Context context) : base(context)
        {
            Init();
        }

        public PosProgressDialog(Context context, int theme) : base(context, theme)
        {
            Init();
        }

        private void Init()
        {
            SetCancelable(false);
        }

        /// <summary>
        /// IsDismissed is set before the IsShowing check, so callers can see that a dismissal was
        /// requested even if the dialog was never shown or is already closed.
        /// </summary>
        public override void Dismiss()
        {
            IsDismissed = true;
            if (IsShowing)
            {
                base.Dismiss();
            }
        }

        public bool IsDismissed { get; set; }
    }
}
