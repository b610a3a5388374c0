/*
 * Hosts the return-by-receipt screen. On first creation it puts a RetailPosReturnFragment, given
 * the launching intent's extras, into the content area, and it fills the POS drawer with a void
 * action and a tender-lines action. The back button and the drawer's void entry both go through
 * VoidTransaction. That method asks TransactionModel to void with confirmation and, only when the
 * result is true, brings RetailHomeActivity back to the top of the task.
 */
using System;
using Android.App;
using Android.Content;
using Android.Icu.Util;
using Android.OS;
using Android.Renderscripts;
using Android.Util;
using AndroidX.Fragment.App;
using MelriVik.Omni.Domain.DataModel.Base.Retail;
using MelriVik.Omni.Domain.DataModel.Pos.POSProcesses;
using MelriVik.Omni.Domain.DataModel.Pos.Transactions;
using Presentation.Activities.POS;
using Presentation.Activities.RetailHome;
using Presentation.Activities.Base;
using Presentation.Adapters;
using static Presentation.Adapters.RetailPosDrawerAdapter;
using Presentation.Extensions;
using Presentation.Models;
using Presentation.Utils;
using System.Collections.Generic;
using Android.Content.Res;
using Presentation.Activities.TenderLine;

namespace Presentation.Activities.RetailPosReturn
{
    [Activity(Label = "@string/ReturnByReceiptTitle")]
    public class RetailPosReturnActivity : PosDrawerActivity
    {
        TransactionModel transactionModel;

        protected override void OnCreate(Bundle bundle)
        {
            HasConnectionBanner = true;
            base.OnCreate(bundle);

            transactionModel = new TransactionModel(this, null);

            // A non-null bundle means the activity is being recreated and the fragment manager
            // restores the fragment itself, so adding it again here would stack a second copy.
            if (bundle == null)
            {
                var fragment = new RetailPosReturnFragment();
                fragment.Arguments = Intent.Extras;
                var ft = SupportFragmentManager.BeginTransaction();
                ft.Replace(ContentId, fragment);
                ft.Commit();
            }
        }

        /// <summary>
        /// Back never just closes the screen: base is not called, so leaving this way requires a
        /// confirmed void, and if the user declines, the activity stays open.
        /// </summary>
        public override void OnBackPressed()
        {
            VoidTransaction();
        }

        async void VoidTransaction()
        {
            if (await transactionModel.VoidTransactionWithConfirmation())
            {
                Intent intent = new Intent();
                intent.SetClass(this, typeof(RetailHomeActivity));
                // ClearTop with SingleTop reuses an existing RetailHomeActivity instance and
                // finishes the activities above it, this one included, instead of pushing a new
                // home screen.
                intent.AddFlags(ActivityFlags.ClearTop);
                intent.AddFlags(ActivityFlags.SingleTop);
                StartActivity(intent);
            }
        }

        protected override int WindowBackgroundColor => Resource.Color.ntWhite;

        protected override List<DrawerMenuItem> CreateItems()
        {
            return new List<DrawerMenuItem>
            {
                new DrawerMenuItem {Title = Resources.GetString(Resource.String.HEADER_OPERATIONS), IsHeader = true},
                new DrawerMenuItem {Title = Resources.GetString(Resource.String.VoidTransaction), Image = Resource.Drawable.icon_cancel, ActionType = (int)PosReturnActionTypes.Void, IsEnabled = true},
                new DrawerMenuItem {Title = Resources.GetString(Resource.String.Services), IsHeader = true},
                new DrawerMenuItem {Title = Resources.GetString(Resource.String.ViewTenderLines), Image = Resource.Drawable.icon_pos_check, ActionType = (int)PosReturnActionTypes.TenderLines, IsEnabled = true},
            };
        }

        protected override void ItemSelected(int actionType)
        {
            // The drawer passes back the ActionType set in CreateItems; a value that matches no
            // case, such as None, does nothing.
            switch ((PosReturnActionTypes)actionType)
            {
                case PosReturnActionTypes.Void:
                    VoidTransaction();
                    break;
                case PosReturnActionTypes.TenderLines:
                    Intent intent = new Intent();
                    intent.SetClass(this, typeof(TenderLineActivity));
                    StartActivity(intent);
                    break;
            }
        }

        enum PosReturnActionTypes
        {
            None,
            Void,
            TenderLines,
        }
    }
}
