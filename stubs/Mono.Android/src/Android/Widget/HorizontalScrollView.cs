// Stand-in for Android.Widget.HorizontalScrollView of Mono.Android.
using Android.Content;
using Android.Util;

namespace Android.Widget
{
    public class HorizontalScrollView : FrameLayout
    {
        public HorizontalScrollView(Context context) : base(context)
        {
        }

        public HorizontalScrollView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
