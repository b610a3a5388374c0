// Stand-in for AndroidX.AppCompat.App.AlertDialog (Xamarin.AndroidX.AppCompat): title, message, an optional
// view and the positive/negative buttons the device presses ("button positive").
using Android.App;
using Android.Content;
using Android.Views;

namespace AndroidX.AppCompat.App
{
    public class AlertDialog : Dialog
    {
        internal string Title;
        internal string Message;
        internal (string Text, EventHandler<DialogClickEventArgs> Handler)? Positive, Negative;

        protected AlertDialog(Context context) : base(context)
        {
        }

        internal override string Describe() => "dialog" + (Title != null ? " \"" + Title + "\"" : "") + (Message != null ? ": " + Message : "")
            + (Positive != null ? " [positive: " + Positive.Value.Text + "]" : "") + (Negative != null ? " [negative: " + Negative.Value.Text + "]" : "");

        internal override bool PressButton(string which)
        {
            var button = which == "positive" ? Positive : which == "negative" ? Negative : null;
            if (button == null)
            {
                return false;
            }
            // The dialog is dismissed before the handler runs; in AppCompat the button's handler
            // runs first and the dismissal follows.
            Dismiss();
            button.Value.Handler?.Invoke(this, new DialogClickEventArgs(which == "positive" ? -1 : -2));
            return true;
        }

        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog dialog;

            public Builder(Context context)
            {
                dialog = new AlertDialog(context);
            }

            string Text(int resId) => dialog.Context.GetString(resId);

            public Builder SetTitle(string title)
            {
                dialog.Title = title;
                return this;
            }

            public Builder SetTitle(int titleId) => SetTitle(Text(titleId));

            public Builder SetMessage(string message)
            {
                dialog.Message = message;
                return this;
            }

            public Builder SetMessage(int messageId) => SetMessage(Text(messageId));

            public Builder SetView(View view)
            {
                dialog.Content = view;
                return this;
            }

            public Builder SetCancelable(bool cancelable)
            {
                dialog.Cancelable = cancelable;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.Positive = (text, handler);
                return this;
            }

            public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetPositiveButton(Text(textId), handler);

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.Negative = (text, handler);
                return this;
            }

            public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetNegativeButton(Text(textId), handler);

            /// <summary>
            /// Returns the one dialog this builder fills. The library's Create builds a new
            /// AlertDialog on each call, while here setter calls made after Create still change the
            /// dialog already returned.
            /// </summary>
            public AlertDialog Create() => dialog;

            public AlertDialog Show()
            {
                dialog.Show();
                return dialog;
            }
        }
    }
}
