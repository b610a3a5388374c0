/*
 * Handles staff sign-in and manager approval against the stored users, read through a StaffService
 * over the SQLite UserRepository. Login checks a password and, on success, records the staff
 * member both in preferences and on the current terminal. ValidateManagerCredentials checks a
 * password plus manager rights and reports failures in its own dialogs.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using MelriVik.Omni.Domain.DataModel.Base.Setup;
using MelriVik.Omni.Domain.DataModel.Base.Setup.SpecialCase;
using MelriVik.Omni.Domain.Services.Pos.Staffs;
using MelriVik.Omni.GUIExtensions.Android.Dialog;
using MelriVik.Omni.Licence;
using Infrastructure.Data.SQLite.Pos.Users;
using Presentation.Utils;

namespace Presentation.Models
{
    public class UserModel : BaseModel
    {
        private StaffService userService;

        public UserModel(Context context, bool showErrors = true) : base(context, null, showErrors)
        {
            userService = new StaffService(new UserRepository());
        }

        /// <summary>
        /// Login user with the avaiable permissions 
        /// </summary>
        public async Task Login(string username, string password, bool loginFromInventory = false)
        {
            Staff staff = new UnknownStaff(username);
            try
            {
                var user = await userService.GetUserAsync(username);
                if (user is not UnknownStaff)
                {
                    // When loginFromInventory is set, the stored password is first compared as-is
                    // with the input. Otherwise, or when that comparison fails,
                    // Encryption.CheckPasswordValidity decides.
                    if ((loginFromInventory && (user.Password == password)) || Encryption.CheckPasswordValidity(password, user.Password))
                    {
                        staff = user;
                        // The method returns nothing, so callers see a successful login only
                        // through the id saved under "StaffLoggedIn" and the Staff set on the
                        // current terminal.
                        Utils.Utils.PreferenceUtils.SetString(Context, "StaffLoggedIn", staff.Id);
                        AppData.TerminalGetCurrent(Context).Staff = staff;
                    }
                    else
                        ShowDialog(Resource.String.staff_not_valid);
                }
                else
                    ShowDialog(Resource.String.staff_not_valid);
            }
            catch (Exception ex)
            {
                HandleUIException(ex);
            }
        }

        /// <summary>
        /// Validates permissions for Manager
        /// </summary>
        public async Task<bool> ValidateManagerCredentials(string username, string password)
        {
            // Returns true only for a user not returned as UnknownStaff, whose password is valid
            // and who is a manager. Non-managers and invalid credentials get an explanatory dialog
            // before false is returned. Exceptions return false with no dialog.
            try
            {
                var user = await userService.GetUserAsync(username);
                if (user is not UnknownStaff && Encryption.CheckPasswordValidity(password, user.Password))
                {
                    if (user.IsManager())
                        return true;

                    var dialog = new AsyncDialog(Context);
                    dialog.SetMessage(Resource.String.staff_not_manager);
                    dialog.SetPositiveButton(Resource.String.ok);
                    await dialog.Show();
                }
                else
                {
                    var dialog = new AsyncDialog(Context);
                    dialog.SetMessage(Resource.String.staff_not_valid);
                    dialog.SetPositiveButton(Resource.String.ok);
                    await dialog.Show();
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Gets a User by Id.
        /// </summary>
        public Staff UserGetById(string userId)
        {
            // Returns null when the lookup throws, after HandleUIException has handled the error.
            Staff user = null;
            try
            {
                user = userService.GetUser(userId);
            }
            catch (Exception ex)
            {
                HandleUIException(ex);
            }
            return user;
        }
    }
}
