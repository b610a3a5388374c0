/*
 * Chooses between a two-pane and a single-pane drawer layout and swaps fragments into the detail
 * container. The two-pane layout is used only on tablets where the UseLandscape preference is set.
 * When a PosFragment attaches, its tablet background colour is applied to the detail container,
 * but only if that container is a CardView.
 */
using Android.OS;
using AndroidX.CardView.Widget;
using AndroidX.Fragment.App;
using Google.Android.Material.AppBar;
using Presentation.Utils;
using Presentation.Utils.Utils;

namespace Presentation.Activities.Base
{
    public abstract class PosDrawerMasterDetailActivity : PosDrawerActivity
    {
        /// <summary>
        /// This is the container id that ReplaceDetailFragment targets; derived classes may
        /// reassign it before placing fragments.
        /// </summary>
        protected int DetailContentId = Resource.Id.content;

        protected override void SetContentView()
        {
            if (IsTablet && PreferenceUtils.GetBool(this, "UseLandscape", false))
            {
                SetContentView(Resource.Layout.activity_base_drawer_master_detail);
            }
            else
            {
                SetContentView(Resource.Layout.activity_base_drawer_master);
            }
        }

        protected void ReplaceDetailFragment(PosFragment fragment)
        {
            FragmentTransaction ft = SupportFragmentManager.BeginTransaction();
            ft.Replace(DetailContentId, fragment);
            ft.Commit();
        }

        public override void OnAttachFragment(Fragment fragment)
        {
            OnAttachFragmentSkipContent(fragment);

            // The colour is only set when the view at DetailContentId is the CardView of the
            // two-pane layout that was actually inflated.
            if (fragment is PosFragment && FindViewById(DetailContentId) is CardView cardView)
            {
                cardView.SetCardBackgroundColor((int)(fragment as PosFragment).TabletBackgroundColor);
            }
        }
    }       
}
