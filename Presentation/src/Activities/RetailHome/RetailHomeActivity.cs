/*
 * Drives the home screen from three entry points: OnCreate on a fresh start, OnNewIntent when
 * another screen brings home back to the front, and the side menu's ItemSelected. A Logoff extra
 * on either intent takes precedence over everything else. Otherwise OnCreate starts the
 * replication and ping timers and opens the menu, while OnNewIntent can switch the content to the
 * member or customer search. Offline sales are posted on every resume and whenever the network
 * comes back. Menu entries and ItemSelected are matched through the int value of HomeActionTypes,
 * and each page is a fragment that replaces the view at ContentId.
 */
using System.Collections.Generic;
using System.Globalization;
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.Fragment.App;
using MelriVik.Omni.Domain.DataModel.Pos.TenderTypes;
using MelriVik.Omni.GUIExtensions.Android.Dialog;
using Presentation.Activities.Base;
using Presentation.Activities.Log;
using Presentation.Activities.Login;
using Presentation.Activities.LoyaltyOrCustomer;
using Presentation.Activities.RetailPos;
using Presentation.Activities.RetailPosReturn;
using Presentation.Activities.Settings;
using Presentation.Dialogs;
using Presentation.Models;
using Presentation.Utils;
using Presentation.Utils.Utils;
using static Presentation.Adapters.RetailPosDrawerAdapter;

namespace Presentation.Activities.RetailHome
{
    /// <summary>
    /// The screen staff reach after login and return to from every flow. Its side menu starts
    /// the sale, the member and customer search, returns, settings, the log, replication, the
    /// X and Z reports, and the float entry and tender drop of cash. The "Logoff" extra logs the
    /// staff member off and goes back to login.
    /// </summary>
    [Activity]
    public class RetailHomeActivity : PosDrawerActivity
    {
        /// <summary>
        /// Created in OnCreate and shared by the offline posting, the reports, the shift entries
        /// and the logoff save.
        /// </summary>
        private TransactionModel transactionModel;

        protected override void OnCreate(Bundle bundle)
        {
            HasConnectionBanner = true;
            base.OnCreate(bundle);
            transactionModel = new TransactionModel(this);

            // A logoff intent ends OnCreate here, so neither timer is started and the menu is not
            // opened.
            if (IsLogoff(Intent))
            {
                LogoffStaff();
                return;
            }

            StartReplicationTimer();
            (Application as PosApplication)?.StartPingTimer();
            OpenDrawer();
        }

        /// <summary>
        /// The sale screen comes back here with "LoyaltyOrCustomer" to search a member or customer
        /// for the sale.
        /// </summary>
        private void ShowRequested(Intent intent)
        {
            // GetBoolean returns false for a missing key, so only an explicit true value opens the
            // search.
            if (intent?.Extras != null && intent.Extras.GetBoolean("LoyaltyOrCustomer"))
            {
                ShowFragment(LoyaltyOrCustomerFragment.NewInstance());
            }
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            // An intent that carries both extras logs off and does not open the search.
            if (IsLogoff(intent))
            {
                LogoffStaff();
            }
            else
            {
                ShowRequested(intent);
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Sales stored while offline are sent whenever home is shown online.
            PostOfflineTransactions();
        }

        protected override void NetworkChanged(bool isConnected)
        {
            // Only a change to connected starts a post; losing the network does nothing here.
            if (isConnected)
            {
                PostOfflineTransactions();
            }
        }

        private async void PostOfflineTransactions()
        {
            // The await only holds this method, so OnResume and NetworkChanged return without
            // waiting for the post to finish.
            await transactionModel.PostOfflineTransactionsRemotely(true);
        }

        private static bool IsLogoff(Intent intent)
        {
            // A null intent, or one without extras, does not count as a logoff.
            return intent?.Extras != null && intent.Extras.GetBoolean("Logoff");
        }

        /// <summary>
        /// The logoff broadcast reaches home itself when it is the screen shown.
        /// </summary>
        protected override void Logoff()
        {
            LogoffStaff();
        }

        /// <summary>
        /// An open sale is kept locally so the next sale screen can take it up again.
        /// </summary>
        private async void LogoffStaff()
        {
            // The ping timer stops before the awaited save, and the terminal's staff is cleared
            // only after it, so the save still runs with the staff member set.
            LoggedOff();
            (Application as PosApplication)?.StopPingTimer();
            if (AppData.Transaction != null)
            {
                await transactionModel.SaveLocalRetailTransaction();
                // With the transaction cleared, the sale screen's OnCreate finds none in AppData
                // and calls LoadUnconcludedTransaction.
                AppData.Transaction = null;
            }
            AppData.TerminalGetCurrent(this).Staff = null;
            PreferenceUtils.SetString(this, "StaffLoggedIn", "");

            Intent intent = new Intent();
            intent.SetClass(this, typeof(LoginActivity));
            StartActivity(intent);
            // Finishing home removes it from the back stack, so Back on the login screen does not
            // return to it.
            Finish();
        }

        protected override List<DrawerMenuItem> CreateItems()
        {
            // Items are shown in this order. Replicate is disabled when AppData.IsReplicating is
            // true, as read when the list is built.
            return new List<DrawerMenuItem>
            {
                new DrawerMenuItem {Title = Resources.GetString(Resource.String.HEADER_OPERATIONS), IsHeader = true},
                new DrawerMenuItem {Title = Resources.GetString(Resource.String.home_sale), ActionType = (int)HomeActionTypes.Sale, IsEnabled = true},
                new DrawerMenuItem {Title = Resources.GetString(Resource.String.home_loyalty_customer), ActionType = (int)HomeActionTypes.LoyaltyOrCustomer, IsEnabled = true},
                new DrawerMenuItem {Title = Resources.GetString(Resource.String.home_return), ActionType = (int)HomeActionTypes.ReturnByReceipt, IsEnabled = true},
                new DrawerMenuItem {Title = Resources.GetString(Resource.String.XReport), ActionType = (int)HomeActionTypes.XReport, IsEnabled = true},
                new DrawerMenuItem {Title = Resources.GetString(Resource.String.ZReport), ActionType = (int)HomeActionTypes.ZReport, IsEnabled = true},
                new DrawerMenuItem {Title = Resources.GetString(Resource.String.Services), IsHeader = true},
                new DrawerMenuItem {Title = Resources.GetString(Resource.String.home_settings), ActionType = (int)HomeActionTypes.Settings, IsEnabled = true},
                new DrawerMenuItem {Title = Resources.GetString(Resource.String.home_log), ActionType = (int)HomeActionTypes.Log, IsEnabled = true},
                new DrawerMenuItem {Title = Resources.GetString(Resource.String.home_replicate), ActionType = (int)HomeActionTypes.Replicate, IsEnabled = !AppData.IsReplicating},
                new DrawerMenuItem {Title = Resources.GetString(Resource.String.home_logoff), ActionType = (int)HomeActionTypes.Logoff, IsEnabled = true},
                new DrawerMenuItem {Title = Resources.GetString(Resource.String.shift_log_entry_message), ActionType = (int)HomeActionTypes.FloatEntry, IsEnabled = true},
                new DrawerMenuItem {Title = Resources.GetString(Resource.String.banking_entry), ActionType = (int)HomeActionTypes.TenderDrop, IsEnabled = true},
            };
        }

        protected override void ItemSelected(int actionType)
        {
            // Only the report cases use the terminal. They read terminal.Store and terminal.Staff,
            // so a staff member must be logged in.
            var terminal = AppData.TerminalGetCurrent(this);
            switch ((HomeActionTypes)actionType)
            {
                case HomeActionTypes.Sale:
                    Start(typeof(RetailPosActivity));
                    break;
                case HomeActionTypes.LoyaltyOrCustomer:
                    ShowFragment(LoyaltyOrCustomerFragment.NewInstance());
                    break;
                case HomeActionTypes.ReturnByReceipt:
                    Start(typeof(RetailPosReturnActivity));
                    break;
                case HomeActionTypes.XReport:
                    // The last argument is true for the X report and false for the Z report.
                    transactionModel.PrintXZReport(terminal.Store.Id, terminal.Id, terminal.Staff.Id, true);
                    break;
                case HomeActionTypes.ZReport:
                    transactionModel.PrintXZReport(terminal.Store.Id, terminal.Id, terminal.Staff.Id, false);
                    break;
                case HomeActionTypes.Settings:
                    ShowFragment(new ExternalAccessorySettingsFragment());
                    break;
                case HomeActionTypes.Log:
                    ShowFragment(new LogFragment());
                    break;
                // The argument is true, the same value login passes, while the FullReplicationDone
                // preference is unset or false, and false once that preference is true.
                case HomeActionTypes.Replicate:
                    (Application as PosApplication)?.StartReplication(!PreferenceUtils.GetBool(this, "FullReplicationDone", false));
                    break;
                case HomeActionTypes.Logoff:
                    LogoffStaff();
                    break;
                case HomeActionTypes.FloatEntry:
                    ShiftChange(true);
                    break;
                case HomeActionTypes.TenderDrop:
                    ShiftChange(false);
                    break;
            }
        }

        /// <summary>
        /// Asks the cash amount put in (float entry) or taken out (tender drop); a cancelled or
        /// unreadable amount sends nothing.
        /// </summary>
        private async void ShiftChange(bool isFloatEntry)
        {
            CloseDrawer();
            var dialog = new EditTextDialog(this);
            dialog.SetTitle(isFloatEntry ? Resource.String.shift_log_entry_message : Resource.String.banking_entry);
            dialog.SetMessage(Resource.String.pos_enter_value);
            dialog.SetPositiveButton(Resource.String.ok);
            dialog.SetNegativeButton(Resource.String.cancel);
            // The amount is parsed with the invariant culture, so "12.50" is read as 12.50
            // whatever the device language. "12,50" is read as 1250, because NumberStyles.Number
            // accepts the comma as a thousands separator.
            if (await dialog.Show() == AsyncDialog.PosDialogResult.Ok
                && decimal.TryParse(dialog.EditText.Text, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal amount))
            {
                var terminal = AppData.TerminalGetCurrent(this);
                // Both entries are recorded against the cash tender type; isFloatEntry tells the
                // model which way the cash moves.
                transactionModel.ShiftChange(terminal.Store.Id, terminal.Id, terminal.Staff.Id, amount, isFloatEntry, TenderTypeName.Cash);
            }
        }

        private void Start(System.Type activity)
        {
            Intent intent = new Intent();
            intent.SetClass(this, activity);
            StartActivity(intent);
        }

        private void ShowFragment(Fragment fragment)
        {
            FragmentTransaction transaction = SupportFragmentManager.BeginTransaction();
            // Replace removes whatever fragment is in ContentId, so only one home page is shown at
            // a time.
            transaction.Replace(ContentId, fragment);
            transaction.Commit();
            CloseDrawer();
        }

        /// <summary>
        /// None takes the value 0, and the actions follow from 1 in declaration order; the drawer
        /// items store these values as ints.
        /// </summary>
        enum HomeActionTypes
        {
            None,
            Sale,
            LoyaltyOrCustomer,
            ReturnByReceipt,
            XReport,
            ZReport,
            Settings,
            Log,
            Replicate,
            Logoff,
            FloatEntry,
            TenderDrop,
        }
    }
}
