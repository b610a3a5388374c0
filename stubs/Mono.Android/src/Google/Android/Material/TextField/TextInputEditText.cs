// Stand-in for Google.Android.Material.TextField.TextInputEditText (Xamarin.Google.Android.Material).
using Android.Content;
using Android.Util;
using Android.Widget;

namespace Google.Android.Material.TextField
{
    public class TextInputEditText : EditText
    {
        public TextInputEditText(Context context) : base(context)
        {
        }

        public TextInputEditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
