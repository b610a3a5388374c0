/*
 * Wraps an AndroidX AlertDialog so code can await the user's answer. The setters only store values
 * and return this for chaining. Nothing is built until Show, which makes a fresh
 * TaskCompletionSource, builds a non-cancelable dialog from whatever was set, and returns that
 * source's task. The button handlers complete the task, and Dismiss closes the last dialog shown.
 */
using System.Threading.Tasks;
using Android.Content;
using Android.Views;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;

namespace MelriVik.Omni.GUIExtensions.Android.Dialog
{
    /// <summary>
    /// A dialog whose Show can be awaited: it completes with Ok when the positive button is
    /// pressed and with Cancel when the negative button is pressed.
    /// </summary>
    public class AsyncDialog : Java.Lang.Object
    {
        /// <summary>
        /// Ok, Yes and YES are one answer: callers written against either name see the same
        /// positive result.
        /// </summary>
        public enum PosDialogResult
        {
            Cancel,
            Ok,
            Yes = Ok,
            YES = Ok
        }

        private readonly Context context;
        private string title;
        private string message;
        /// <summary>
        /// Zero means no button. A nonzero value is a string resource id handed straight to the
        /// builder.
        /// </summary>
        private int positiveButton;
        private int negativeButton;
        private View view;
        private AlertDialog dialog;

        /// <summary>
        /// Replaced by each Show. The button lambdas read this property when pressed, not when
        /// built, and derived classes can complete the task through it.
        /// </summary>
        protected TaskCompletionSource<PosDialogResult> TaskCompletionSource { get; private set; }

        public AsyncDialog(Context context)
        {
            this.context = context;
        }

        public AsyncDialog SetTitle(int titleId)
        {
            return SetTitle(context.GetString(titleId));
        }

        public AsyncDialog SetTitle(string title)
        {
            this.title = title;
            return this;
        }

        public AsyncDialog SetMessage(int messageId)
        {
            return SetMessage(context.GetString(messageId));
        }

        public AsyncDialog SetMessage(string message)
        {
            this.message = message;
            return this;
        }

        public AsyncDialog SetPositiveButton(int textId)
        {
            positiveButton = textId;
            return this;
        }

        public AsyncDialog SetNegativeButton(int textId)
        {
            negativeButton = textId;
            return this;
        }

        public AsyncDialog SetView(View view)
        {
            this.view = view;
            return this;
        }

        public virtual Task<PosDialogResult> Show()
        {
            TaskCompletionSource = new TaskCompletionSource<PosDialogResult>();
            var builder = new AlertDialog.Builder(context);
            // With cancel off, back press and outside touch do not close the dialog. If neither
            // button was set, nothing in this class completes the task.
            builder.SetCancelable(false);
            if (!string.IsNullOrEmpty(title))
            {
                builder.SetTitle(title);
            }
            if (!string.IsNullOrEmpty(message))
            {
                builder.SetMessage(message);
            }
            if (view != null)
            {
                builder.SetView(view);
            }
            if (positiveButton != 0)
            {
                // TrySetResult ignores a second completion instead of throwing, so a repeated
                // press is harmless.
                builder.SetPositiveButton(positiveButton, (sender, args) => TaskCompletionSource.TrySetResult(PosDialogResult.Ok));
            }
            if (negativeButton != 0)
            {
                builder.SetNegativeButton(negativeButton, (sender, args) => TaskCompletionSource.TrySetResult(PosDialogResult.Cancel));
            }
            // The builder's Show both creates and displays the dialog. The dialog is kept so
            // Dismiss can close it.
            dialog = builder.Show();
            return TaskCompletionSource.Task;
        }

        public void Dismiss()
        {
            // The dialog is null until Show has run, so an earlier Dismiss does nothing.
            // Dismissing this way leaves the awaited task incomplete.
            dialog?.Dismiss();
        }
    }
}
