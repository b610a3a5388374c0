// Stand-in for AndroidX.Fragment.App.FragmentStatePagerAdapter (Xamarin.AndroidX.Fragment): the page shown is
// the fragment GetItem gives, added to the pager.
using Android.Runtime;
using AndroidX.ViewPager.Widget;

namespace AndroidX.Fragment.App
{
    public abstract class FragmentStatePagerAdapter : PagerAdapter
    {
        readonly FragmentManager manager;

        protected FragmentStatePagerAdapter(FragmentManager fm)
        {
            manager = fm;
        }

        protected FragmentStatePagerAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public abstract Fragment GetItem(int position);

        /// <summary>
        /// The page's fragment state is neither saved on removal nor restored on return, as the
        /// library does.
        /// </summary>
        internal override Action ShowPage(AndroidX.ViewPager.Widget.ViewPager pager, int position)
        {
            var fragment = GetItem(position);
            manager.Add(fragment, pager, null);
            return () => manager.Remove(fragment);
        }
    }
}
