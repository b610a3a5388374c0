// Stand-in for AndroidX.AppCompat.App.ActionBarDrawerToggle (Xamarin.AndroidX.AppCompat): the home button
// opens and closes the drawer.
using Android.Content.Res;
using Android.Views;

namespace AndroidX.AppCompat.App
{
    public class ActionBarDrawerToggle : Java.Lang.Object, AndroidX.DrawerLayout.Widget.DrawerLayout.IDrawerListener
    {
        readonly AndroidX.DrawerLayout.Widget.DrawerLayout drawerLayout;

        public ActionBarDrawerToggle(Android.App.Activity activity, AndroidX.DrawerLayout.Widget.DrawerLayout drawerLayout, int openDrawerContentDescRes, int closeDrawerContentDescRes)
        {
            this.drawerLayout = drawerLayout;
        }

        /// <summary>
        /// Empty here; in AppCompat it syncs the drawer indicator with the drawer's open state.
        /// </summary>
        public void SyncState()
        {
        }

        public void OnConfigurationChanged(Configuration newConfig)
        {
        }

        public bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId != Android.Resource.Id.Home)
            {
                return false;
            }
            if (drawerLayout.IsDrawerOpen)
            {
                drawerLayout.CloseDrawer(0);
            }
            else
            {
                drawerLayout.OpenDrawer(0);
            }
            return true;
        }
    }
}
