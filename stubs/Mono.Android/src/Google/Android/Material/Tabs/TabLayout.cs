// Stand-in for Google.Android.Material.Tabs.TabLayout (Xamarin.Google.Android.Material): one tab per page of
// the pager; "tap-row <id> <n>" selects a tab.
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;
using AndroidX.ViewPager.Widget;

namespace Google.Android.Material.Tabs
{
    public class TabLayout : FrameLayout
    {
        public const int ModeScrollable = 0;
        public const int GravityCenter = 1;
        ViewPager pager;

        public TabLayout(Context context) : base(context)
        {
        }

        public TabLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public int TabMode { get; set; }

        public int TabGravity { get; set; }

        /// <summary>
        /// Ignored: no colours are kept, unlike Material, which applies them to the tab text.
        /// </summary>
        public void SetTabTextColors(Color normalColor, Color selectedColor)
        {
        }

        public void SetupWithViewPager(ViewPager viewPager) => pager = viewPager;

        internal int TabCount => pager?.Adapter?.Count ?? 0;

        internal void SelectTab(int position) => pager.SetCurrentItem(position, true);

        internal override string Describe() => string.Join(" | ", Enumerable.Range(0, TabCount).Select(i => (i == pager.CurrentItem ? "*" : "") + pager.Adapter.GetPageTitleFormatted(i)));
    }
}
