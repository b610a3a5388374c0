/*
 * Hosts a left-hand navigation drawer for derived activities: OnCreate finds the drawer and list
 * views, sizes the list, and wires an adapter whose clicks go to the abstract ItemSelected. The
 * drawer entries come from the abstract CreateItems, which UpdateDrawer reruns on every resume so
 * the list can reflect current state. The toggle is attached as a drawer listener only between
 * OnResume and OnPause. It is resynced after creation and on configuration changes so the home
 * button icon matches the drawer state.
 */
using Android.App;
using Android.Content.Res;
using Android.OS;
using AndroidX.RecyclerView.Widget;
using PaymentService;
using Presentation.Activities.Base;
using Presentation.Adapters;
using Presentation.Utils;
using System;
using System.Collections.Generic;
using static Presentation.Adapters.RetailPosDrawerAdapter;

namespace Presentation.Activities.Base
{
    public abstract class PosDrawerActivity : PosActivity
    {
        private AndroidX.AppCompat.App.ActionBarDrawerToggle actionBarDrawerToggle;
        private AndroidX.DrawerLayout.Widget.DrawerLayout drawerLayout;

        private RecyclerView recyclerView;
        private RetailPosDrawerAdapter adapter;

        protected abstract List<DrawerMenuItem> CreateItems();
        protected abstract void ItemSelected(int actionType);

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            drawerLayout = FindViewById<AndroidX.DrawerLayout.Widget.DrawerLayout>(Resource.Id.drawer_layout);
            recyclerView = FindViewById<RecyclerView>(Resource.Id.left_drawer);

            var maxWidth = Resources.GetDimensionPixelSize(Resource.Dimension.drawer_max_width);
            var displayMetrics = new Android.Util.DisplayMetrics();
            WindowManager.DefaultDisplay.GetMetrics(displayMetrics);
            // The width is the screen width minus the margin, capped at the maximum. For example,
            // a 1080 px screen with a 112 px margin and a 960 px maximum gives min(968, 960) =
            // 960.
            var width = Math.Min((displayMetrics.WidthPixels - Resources.GetDimensionPixelSize(Resource.Dimension.drawer_margin)), maxWidth);
            recyclerView.LayoutParameters.Width = width;

            actionBarDrawerToggle = new AndroidX.AppCompat.App.ActionBarDrawerToggle(this, drawerLayout, 0, 0);

            adapter = new RetailPosDrawerAdapter(ItemSelected);
            recyclerView.SetAdapter(adapter);
            recyclerView.SetLayoutManager(new LinearLayoutManager(this));
            recyclerView.HasFixedSize = true;

            // Enabling the home button lets OnOptionsItemSelected hand its taps to the toggle.
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeButtonEnabled(true);
            actionBarDrawerToggle.SyncState();
        }

        protected override void OnResume()
        {
            base.OnResume();

            drawerLayout.AddDrawerListener(actionBarDrawerToggle);
            UpdateDrawer();
        }

        protected override void OnPause()
        {
            drawerLayout.RemoveDrawerListener(actionBarDrawerToggle);
            base.OnPause();
        }

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.activity_base_drawer);
        }


        protected void UpdateDrawer()
        {
            // Replaces the adapter's entries with a freshly built list; adapter is only assigned
            // in OnCreate, so this must not run before it.
            adapter.SetItems(CreateItems());
        }

        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            actionBarDrawerToggle.OnConfigurationChanged(newConfig);
        }

        protected override void OnPostCreate(Bundle savedInstanceState)
        {
            base.OnPostCreate(savedInstanceState);
            actionBarDrawerToggle.SyncState();
        }

        protected void OpenDrawer()
        {
            drawerLayout.OpenDrawer(AndroidX.Core.View.GravityCompat.Start);
        }

        protected void CloseDrawer()
        {
            drawerLayout.CloseDrawer(AndroidX.Core.View.GravityCompat.Start);
        }

        public override bool OnOptionsItemSelected(Android.Views.IMenuItem item)
        {
            // The toggle consumes the home button tap to open or close the drawer; every other
            // item falls through to the base handling.
            if (actionBarDrawerToggle.OnOptionsItemSelected(item))
            {
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }

    }
}
