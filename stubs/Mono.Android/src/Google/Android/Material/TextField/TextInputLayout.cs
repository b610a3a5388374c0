// Stand-in for Google.Android.Material.TextField.TextInputLayout (Xamarin.Google.Android.Material): a labelled
// box around one edit text, with an error line.
using Android.Content;
using Android.Util;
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

        public string Error { get; set; }

        public bool ErrorEnabled { get; set; }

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
