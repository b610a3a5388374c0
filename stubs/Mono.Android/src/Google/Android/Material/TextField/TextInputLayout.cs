// Stand-in for Google.Android.Material.TextField.TextInputLayout (Xamarin.Google.Android.Material): a labelled
// box around one edit text, with an error line. As Material's, it holds the edit text inside an inner frame.
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Google.Android.Material.TextField
{
    public class TextInputLayout : LinearLayout
    {
        public TextInputLayout(Context context) : base(context)
        {
        }

        public TextInputLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public string Hint { get; set; }

        /// <summary>
        /// Setting Error does not turn on ErrorEnabled here, unlike Material, which enables it for
        /// non-empty text; Describe shows it only when both are set.
        /// </summary>
        public string Error { get; set; }

        public bool ErrorEnabled { get; set; }

        public override void AddView(View child)
        {
            if (child is EditText)
            {
                var frame = new FrameLayout(Context);
                base.AddView(frame);
                frame.AddView(child);
                return;
            }
            base.AddView(child);
        }

        internal override void ApplyAttribute(string name, string value)
        {
            if (name == "hint")
            {
                Hint = AndroidHost.ResourceTable.Text(value);
                return;
            }
            base.ApplyAttribute(name, value);
        }

        internal override string Describe() => (Hint != null ? "\"" + Hint + "\"" : "") + (ErrorEnabled && !string.IsNullOrEmpty(Error) ? " error=\"" + Error + "\"" : "");
    }
}
