// Stand-in for Android.Widget.ImageView of Mono.Android (nothing is drawn).
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected ImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// These setters store nothing here, unlike Android's ImageView, which shows the image.
        /// </summary>
        public void SetAdjustViewBounds(bool adjustViewBounds)
        {
        }

        public void SetMaxHeight(int maxHeight)
        {
        }

        public void SetImageResource(int resId)
        {
        }

        public void SetImageDrawable(Drawable drawable)
        {
        }
    }
}
