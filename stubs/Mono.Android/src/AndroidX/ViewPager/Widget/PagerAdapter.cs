// Stand-in for AndroidX.ViewPager.Widget.PagerAdapter (Xamarin.AndroidX.ViewPager).
using Android.Runtime;

namespace AndroidX.ViewPager.Widget
{
    public abstract class PagerAdapter : Java.Lang.Object
    {
        protected PagerAdapter()
        {
        }

        protected PagerAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public abstract int Count { get; }

        public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position) => null;

        // Shows a page inside the pager and gives back how to take it away.
        internal abstract Action ShowPage(ViewPager pager, int position);
    }
}
