// Stand-in for AndroidX.DrawerLayout.Widget.DrawerLayout (Xamarin.AndroidX.DrawerLayout): its last child is
// the drawer, shown by the device only while open.
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace AndroidX.DrawerLayout.Widget
{
    public class DrawerLayout : ViewGroup
    {
        public DrawerLayout(Context context) : base(context)
        {
        }

        public DrawerLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        internal bool IsDrawerOpen { get; private set; }

        public void AddDrawerListener(IDrawerListener listener)
        {
        }

        public void RemoveDrawerListener(IDrawerListener listener)
        {
        }

        public void OpenDrawer(int gravity) => SetDrawer(true);

        public void CloseDrawer(int gravity) => SetDrawer(false);

        void SetDrawer(bool open)
        {
            IsDrawerOpen = open;
            var drawer = GetChildAt(ChildCount - 1);
            if (drawer != null && ChildCount > 1)
            {
                drawer.Visibility = open ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        public override void AddView(View child)
        {
            base.AddView(child);
            // A child after the first is the drawer, closed at the start.
            if (ChildCount > 1)
            {
                child.Visibility = ViewStates.Gone;
            }
        }

        public interface IDrawerListener : IJavaObject
        {
        }
    }
}
