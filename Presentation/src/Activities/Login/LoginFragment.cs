using System;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Presentation.Activities.Base;
using Presentation.Activities.RetailHome;
using Presentation.Models;
using Presentation.Utils;
using Presentation.Utils.Utils;

namespace Presentation.Activities.Login
{
    /// <summary>
    /// Staff id and password. On a terminal that was never filled, a full replication is started
    /// first so that the staff list is there to log in against.
    /// </summary>
    public class LoginFragment : PosFragment, View.IOnClickListener
    {
        private UserModel userModel;
        private EditText staffId;
        private EditText password;

        public static LoginFragment NewInstance()
        {
            return new LoginFragment();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            userModel = new UserModel(Activity);

            View view = ViewUtils.Inflate(inflater, Resource.Layout.fragment_login, null);
            staffId = view.FindViewById<EditText>(Resource.Id.loginStaffId);
            password = view.FindViewById<EditText>(Resource.Id.loginPassword);
            view.FindViewById<Button>(Resource.Id.loginButton).SetOnClickListener(this);

            if (!PreferenceUtils.GetBool(Activity, "FullReplicationDone", false))
            {
                (Activity.Application as PosApplication)?.StartReplication(true);
            }

            OpenInventoryWithUser(Arguments);
            return view;
        }

        public async void OnClick(View v)
        {
            await Login(staffId.Text, password.Text, false);
        }

        /// <summary>
        /// The inventory app opens the POS with its logged-in staff in the extras "StaffId" and
        /// "Password"; that password is the stored one and is compared as it is.
        /// </summary>
        public async void OpenInventoryWithUser(Bundle extras)
        {
            if (extras != null && extras.ContainsKey("StaffId") && extras.ContainsKey("Password"))
            {
                await Login(extras.GetString("StaffId"), extras.GetString("Password"), true);
            }
        }

        /// <summary>
        /// UserModel puts the staff on the terminal only when the password is right, and shows why
        /// otherwise; home opens only in the first case.
        /// </summary>
        private async Task Login(string id, string enteredPassword, bool loginFromInventory)
        {
            await userModel.Login(id, enteredPassword, loginFromInventory);

            var staff = AppData.TerminalGetCurrent(Activity).Staff;
            if (staff == null || !string.Equals(staff.Id, id?.Trim(), StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            (Activity as PosActivity)?.LoggedIn();
            Intent intent = new Intent();
            intent.SetClass(Activity, typeof(RetailHomeActivity));
            StartActivity(intent);
            Activity.Finish();
        }
    }
}
