// Stand-in for Android.Widget.TextView of Mono.Android: text, hint and the text and editor listeners.
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Widget
{
    public class TextView : View
    {
        readonly List<ITextWatcher> watchers = new List<ITextWatcher>();
        IOnEditorActionListener editorActionListener;
        string text = "";

        public TextView(Context context) : base(context)
        {
        }

        public TextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        protected TextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public virtual string Text
        {
            get => text;
            set
            {
                string old = text;
                value ??= "";
                var editable = new Editable(value);
                watchers.ToList().ForEach(w => w.BeforeTextChanged(new Java.Lang.String(old), 0, old.Length, value.Length));
                text = value;
                watchers.ToList().ForEach(w => w.OnTextChanged(editable, 0, old.Length, value.Length));
                watchers.ToList().ForEach(w => w.AfterTextChanged(editable));
            }
        }

        public string Hint { get; set; }

        public GravityFlags Gravity { get; set; }

        public InputTypes InputType { get; set; }

        public void SetText(int resid) => Text = Context.GetString(resid);

        /// <summary>
        /// The colour is ignored here; Android draws the text in it.
        /// </summary>
        public void SetTextColor(Color color)
        {
        }

        public void AddTextChangedListener(ITextWatcher watcher) => watchers.Add(watcher);

        public void RemoveTextChangedListener(ITextWatcher watcher) => watchers.Remove(watcher);

        public void SetOnEditorActionListener(IOnEditorActionListener l) => editorActionListener = l;

        // The keyboard's action key (Done...), as the device's "type" ends with it.
        internal bool PerformEditorAction(ImeAction action)
        {
            return editorActionListener?.OnEditorAction(this, action, null) ?? false;
        }

        internal override void ApplyAttribute(string name, string value)
        {
            switch (name)
            {
                case "text": Text = AndroidHost.ResourceTable.Text(value); break;
                case "hint": Hint = AndroidHost.ResourceTable.Text(value); break;
                case "inputType": InputType = value.Contains("Password") ? InputTypes.ClassText | InputTypes.TextVariationPassword : value.StartsWith("number") ? InputTypes.ClassNumber : InputTypes.ClassText; break;
                default: base.ApplyAttribute(name, value); break;
            }
        }

        internal override string Describe() => "\"" + (InputType.HasFlag(InputTypes.TextVariationPassword) ? new string('*', text.Length) : text) + "\"" + (string.IsNullOrEmpty(Hint) ? "" : " hint=\"" + Hint + "\"");

        public interface IOnEditorActionListener : IJavaObject
        {
            bool OnEditorAction(TextView v, [GeneratedEnum] ImeAction actionId, KeyEvent e);
        }

        sealed class Editable : Java.Lang.Object, IEditable
        {
            public Editable(string text)
            {
                Value = text;
            }
        }
    }
}
