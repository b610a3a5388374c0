using Android.Content;

namespace MelriVik.Omni.GUIExtensions.Android.Dialog
{
    /// <summary>
    /// A progress dialog that takes its message as a string resource and cannot be cancelled by
    /// the user.
    /// </summary>
    public class ProgressDialog : global::Android.App.ProgressDialog
    {
        private readonly Context context;

        public ProgressDialog(Context context) : base(context)
        {
            this.context = context;
            SetCancelable(false);
        }

        public void SetMessage(int messageId)
        {
            SetMessage(context.GetString(messageId));
        }
    }
}
