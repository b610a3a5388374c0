/*
 * Asks a manager to approve an action that needs manager rights by entering a user name and
 * password. The constructor builds the dialog and picks a message from the PermissionEntry. Show
 * waits for the dialog's result and reports Ok only when UserModel.ValidateManagerCredentials
 * accepts the entered credentials. Pressing Done in the password field acts like confirming the
 * dialog.
 */
using Android.Content;
using Android.Views;
using Android.Views.InputMethods;
using MelriVik.Omni.Domain.DataModel.Base.Setup;
using MelriVik.Omni.GUIExtensions.Android.Dialog;
using Presentation.Models;
using Presentation.Utils;
using System.Threading.Tasks;
using Android.Widget;

namespace Presentation.Dialogs
{
    public class ManagerPermissionDialog : AsyncDialog, TextView.IOnEditorActionListener
    {
        /// <summary>
        /// Performs the credential check and shows its own error dialogs when the check fails.
        /// </summary>
        private UserModel staffModel;
        private View view;
        private EditText userName;
        private EditText password;

        public ManagerPermissionDialog(Context context, PermissionEntry entry) : base(context)
        {
            staffModel = new UserModel(context);
            view = Utils.Utils.ViewUtils.Inflate(LayoutInflater.From(context), Resource.Layout.DialogManagerPermission, null, true);

            SetView(view);

            userName = view.FindViewById<EditText>(Resource.Id.editManagerUserName);
            password = view.FindViewById<EditText>(Resource.Id.editManagerPassword);

            // Lets the keyboard's Done action on the password field submit the dialog; see
            // OnEditorAction.
            password.SetOnEditorActionListener(this);

            SetTitle(Resource.String.title_manager_validate);
            SetEntryMessage(entry);
            SetPositiveButton(Resource.String.ok);
            SetNegativeButton(Resource.String.cancel);
        }

        /// <summary>
        /// Each entry maps to one message; VoidTransaction, ReturnTransaction, ReturnNoSale and
        /// OpenDrawer share manager_return. Any other entry leaves the dialog with no message.
        /// </summary>
        private void SetEntryMessage(PermissionEntry entry)
        {
            if (entry == PermissionEntry.SalesDiscount)
            {
                SetMessage(Resource.String.message_manager_discount);
                return;
            }
            if (entry == PermissionEntry.DiscountPerLine)
            {
                SetMessage(Resource.String.message_manager_discountline);
                return;
            }
            if (entry == PermissionEntry.TotalDiscount)
            {
                SetMessage(Resource.String.message_manager_totaldiscount);
                return;
            }
            if (entry == PermissionEntry.MixMatchDiscount)
            {
                SetMessage(Resource.String.message_manager_mixmatch);
                return;
            }
            if (entry == PermissionEntry.PriceChange)
            {
                SetMessage(Resource.String.message_manager_pricechange);
                return;
            }
            if (entry == PermissionEntry.RemoveLine)
            {
                SetMessage(Resource.String.message_manager_removeline);
                return;
            }
            if (entry == PermissionEntry.VoidTransaction)
            {
                SetMessage(Resource.String.manager_return);
                return;
            }
            if (entry == PermissionEntry.ReturnTransaction)
            {
                SetMessage(Resource.String.manager_return);
                return;
            }
            if (entry == PermissionEntry.ReturnNoSale)
            {
                SetMessage(Resource.String.manager_return);
                return;
            }
            if (entry == PermissionEntry.OpenDrawer)
            {
                SetMessage(Resource.String.manager_return);
                return;
            }
            if (entry == PermissionEntry.DropDeclaration)
            {
                SetMessage(Resource.String.message_manager_dropdeclaration);
                return;
            }
            if (entry == PermissionEntry.CashDeclaration)
            {
                SetMessage(Resource.String.message_manager_cashDeclaration);
                return;
            }
            if (entry == PermissionEntry.SuspendTransaction)
            {
                SetMessage(Resource.String.message_manager_suspend);
                return;
            }
        }

        /// <summary>
        /// Ok requires both a confirmed dialog and valid credentials belonging to a manager. Cancel
        /// is returned both when the user cancels and when the credentials fail, so callers cannot
        /// tell these cases apart. In the failure case the user has already seen an error dialog.
        /// </summary>
        public async override Task<PosDialogResult> Show()
        {
            PosDialogResult result = await base.Show();
            if (result == PosDialogResult.Ok)
            {
                if (await staffModel.ValidateManagerCredentials(userName.Text, password.Text))
                    return PosDialogResult.Ok;
            }
            return PosDialogResult.Cancel;
        }

        public bool OnEditorAction(TextView v, ImeAction actionId, KeyEvent e)
        {
            // Only Done on the password field counts, and only while a pending
            // TaskCompletionSource exists. The dialog is dismissed first, then the result is set
            // to Ok. Returning false leaves the event unconsumed.
            if (v.Id == Resource.Id.editManagerPassword && actionId == ImeAction.Done)
            {
                if (TaskCompletionSource != null)
                {
                    Dismiss();
                    TaskCompletionSource.SetResult(PosDialogResult.Ok);
                }
            }
            return false;
        }
    }
}
