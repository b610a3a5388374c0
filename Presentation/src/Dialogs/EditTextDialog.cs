/*
 * Offers two ways to ask the user for a line of text in a dialog built from the DialogText layout.
 * EditTextDialog extends AsyncDialog and exposes the layout's text field, which the caller can
 * prefill or read. EditTextDialogOld builds an AppCompat AlertDialog itself and hands the entered
 * text to an OK callback.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using MelriVik.Omni.GUIExtensions.Android.Dialog;
using Presentation.Utils;

namespace Presentation.Dialogs
{
    public class EditTextDialog : AsyncDialog
    {
        private View view;

        /// <summary>
        /// Looked up in the inflated view on each access; it is null only if view is null.
        /// </summary>
        public EditText EditText => view?.FindViewById<EditText>(Resource.Id.editText);

        public EditTextDialog(Context context) : base(context)
        {
            view = Utils.Utils.ViewUtils.Inflate(LayoutInflater.From(context), Resource.Layout.DialogText, null, true);
            SetView(view);
        }
    }

    public class EditTextDialogOld
    {
        private string title;
        private readonly Context context;
        private string message;
        private System.Action<string> onOk;
        private int okMessage;
        private System.Action onCancel;
        private int cancelMessage;
        private string editTextText;

        public string Title
        {
            get => title;
            set => this.title = value;
        }

        public string Message
        {
            get => message;
            set => this.message = value;
        }

        public string EditTextText
        {
            get => editTextText;
            set => editTextText = value;
        }

        /// <summary>
        /// A negative okMessage or cancelMessage means the default ok or cancel string is used, and
        /// Show applies that default.
        /// </summary>
        public EditTextDialogOld(Context context, string title = "", string message = "",
                              System.Action<string> onOk = null, int okMessage = -1,
                              System.Action onCancel = null, int cancelMessage = -1)
        {
            this.context = context;
            this.title = title;
            this.message = message;
            this.onOk = onOk;
            this.okMessage = okMessage;
            this.onCancel = onCancel;
            this.cancelMessage = cancelMessage;
        }

        public void Show()
        {
            // The defaults overwrite the fields, so later calls to Show keep them.
            if (okMessage < 0)
            {
                okMessage = Resource.String.ok;
            }

            if (cancelMessage < 0)
            {
                cancelMessage = Resource.String.cancel;
            }

            // Each call inflates a new view prefilled with EditTextText and shows a new dialog
            // that cannot be cancelled. The title and message are set only when they are
            // non-empty.
            View v = Utils.Utils.ViewUtils.Inflate(LayoutInflater.From(context), Resource.Layout.DialogText, null, true);
            EditText editText = (v.FindViewById<EditText>(Resource.Id.editText));
            editText.Text = editTextText;

            AndroidX.AppCompat.App.AlertDialog.Builder alertDialogBuilder = new AndroidX.AppCompat.App.AlertDialog.Builder(context);
            alertDialogBuilder.SetCancelable(false);

            if (!string.IsNullOrEmpty(this.title))
            {
                alertDialogBuilder.SetTitle(this.title);
            }

            if (!string.IsNullOrEmpty(this.message))
            {
                alertDialogBuilder.SetMessage(this.message);
            }
            alertDialogBuilder.SetView(v);

            // Each button exists only when its callback was supplied. OK passes the field's text
            // as it is at the moment the button is pressed.
            if (onOk != null)
            {
                alertDialogBuilder.SetPositiveButton(okMessage, delegate (object sender, DialogClickEventArgs args)
                {
                    EditText localEditText = v.FindViewById<EditText>(Resource.Id.editText);
                    onOk.Invoke(localEditText.Text);
                });
            }

            if (onCancel != null)
            {
                alertDialogBuilder.SetNegativeButton(cancelMessage, delegate (object sender, DialogClickEventArgs args)
                {
                    onCancel.Invoke();
                });
            }

            alertDialogBuilder.Show();
        }
    }
}
