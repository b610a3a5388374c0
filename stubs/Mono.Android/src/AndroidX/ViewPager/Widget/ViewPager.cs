// Stand-in for AndroidX.ViewPager.Widget.ViewPager (Xamarin.AndroidX.ViewPager): shows the current page.
using Android.Content;
using Android.Util;
using Android.Views;

namespace AndroidX.ViewPager.Widget
{
    public class ViewPager : ViewGroup
    {
        PagerAdapter adapter;
        Action hidePage;

        public ViewPager(Context context) : base(context)
        {
        }

        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public int CurrentItem { get; private set; }

        /// <summary>
        /// Only stored: at most one page exists at a time.
        /// </summary>
        public int OffscreenPageLimit { get; set; }

        public PagerAdapter Adapter
        {
            get => adapter;
            set
            {
                adapter = value;
                SetCurrentItem(0, false);
            }
        }

        /// <summary>
        /// smoothScroll is ignored, and an item at or past Count shows no page, where AndroidX
        /// clamps it to the last page.
        /// </summary>
        public void SetCurrentItem(int item, bool smoothScroll)
        {
            hidePage?.Invoke();
            hidePage = null;
            CurrentItem = item;
            if (adapter != null && item < adapter.Count)
            {
                hidePage = adapter.ShowPage(this, item);
            }
        }
    }
}
