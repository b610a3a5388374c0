using Android.Content;
using Android.Util;
using Android.Widget;

namespace Presentation.Views
{
    /// <summary>
    /// A button drawn in the app's colours.
    /// </summary>
    public class ColoredButton : Button
    {
        public ColoredButton(Context context) : base(context)
        {
        }

        public ColoredButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
