/*
 * Launcher activity that shows a logo screen, ensures runtime permissions and then forwards to the
 * login screen. OnCreate creates database tables, sets a default locale if none is chosen, and
 * builds a centred logo view in code. OnResume runs the permission check once, guarded by
 * initialized. If every permission is granted, it waits two seconds and starts LoginActivity;
 * otherwise the request result callback shows a dialog on denial or repeats the check. Before
 * leaving, a replication GUID preference is created if missing and any launch extras are copied to
 * the login intent.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using Infrastructure.Data.SQLite.Pos.DB;
using MelriVik.Omni.Domain.Services.Pos.Setting;
using Newtonsoft.Json;
using Plugin.Settings;
using Presentation.Activities.Login;
using Presentation.Utils;
using Presentation.Utils.Utils;
using System;
using System.Threading.Tasks;

namespace Presentation.Activities.Base
{
    [Activity(Theme = "@style/ApplicationThemeNoActionBar", MainLauncher = true, Icon = "@mipmap/ic_launcher")]
    public class PosSplashActivity : AppCompatActivity
    {
        /// <summary>
        /// Guards OnResume so the permission check runs once per flow; it is reset after the user
        /// is sent to app settings so the check repeats on return.
        /// </summary>
        private bool initialized;

        protected override void OnCreate(Bundle bundle)
        {
            DB.CreateTables(string.Empty);
            
            // The default language code is applied only when no language is stored yet, and this
            // happens before base.OnCreate.
            if (!LocaleUtils.IsLanguageSet(this))
            {
                LocaleUtils.SetLocale(this, LocaleUtils.DefaultLanguage.Code); 
            }
            base.OnCreate(bundle);
            
            var frameLayout = new FrameLayout(this);
            frameLayout.LayoutParameters = new FrameLayout.LayoutParams(FrameLayout.LayoutParams.MatchParent, FrameLayout.LayoutParams.MatchParent);
            frameLayout.SetBackgroundResource(Resource.Color.loginbackground);

            var imageView = new ImageView(this);
            imageView.SetAdjustViewBounds(true);
            imageView.SetMaxHeight(Resources.GetDimensionPixelSize(Resource.Dimension.splash_logo_max_height));
            var margin = Resources.GetDimensionPixelSize(Resource.Dimension.spacing);
            var layoutParams = new FrameLayout.LayoutParams(FrameLayout.LayoutParams.WrapContent, FrameLayout.LayoutParams.WrapContent);
            layoutParams.Gravity = Android.Views.GravityFlags.Center;
            // The bottom margin is eight times the spacing, which shifts the centred logo upward;
            // for example, 16 px spacing gives a 128 px bottom margin.
            layoutParams.SetMargins(margin, margin, margin, margin * 8);
            imageView.LayoutParameters = layoutParams;
            imageView.SetImageResource(Resource.Drawable.omni_logo_icon);

            frameLayout.AddView(imageView);
            SetContentView(frameLayout);
        }

        protected override void OnResume()
        {
            base.OnResume();

            if (!initialized)
            {
                initialized = true;

                if (CheckPermissions())
                {
                    GoToLogin(true);
                }
            }
        }

        private async void GoToLogin(bool delay)
        {
            try
            {
                // Table creation is run again here with errors ignored, so a failure does not
                // block the move to login.
                DB.CreateTables(string.Empty);
            }catch (Exception) { }

            if (delay)
            {
                // This keeps the splash visible for two seconds, and is skipped when delay is
                // false.
                await Task.Delay(2000);
            }

            if (string.IsNullOrEmpty(PreferenceUtils.GetString(this, "ReplicationGuid", "")))
            {
                PreferenceUtils.SetString(this, "ReplicationGuid", Guid.NewGuid().ToString());
            }

            var intent = new Intent();
            intent.SetClass(this, typeof(LoginActivity));
            // Extras from the launching intent are passed on so the login screen receives them.
            if (Intent.Extras != null)
            {
                intent.PutExtras(Intent.Extras);
            }
            StartActivity(intent);
            Finish();
        }

        private bool CheckPermissions()
        {
            // API level 31 and above also request the Bluetooth connect and scan permissions;
            // older versions request only camera and phone state.
            if (OperatingSystem.IsAndroidVersionAtLeast(31))
            {
                if ((ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.Camera) != Permission.Granted) ||
                    (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.ReadPhoneState) != Permission.Granted) ||
                    (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.BluetoothConnect) != Permission.Granted) ||
                    (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.BluetoothScan) != Permission.Granted))
                {
                    ActivityCompat.RequestPermissions(this, new string[] { Android.Manifest.Permission.Camera, Android.Manifest.Permission.ReadPhoneState, Android.Manifest.Permission.BluetoothConnect, Android.Manifest.Permission.BluetoothScan }, 0);
                    // Returning false leaves navigation to OnRequestPermissionsResult, which
                    // reruns this check after the user responds.
                    return false;
                }
            }
            else
            {
                if ((ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.Camera) != Permission.Granted) || (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.ReadPhoneState) != Permission.Granted))
                {
                    ActivityCompat.RequestPermissions(this, new string[] { Android.Manifest.Permission.Camera, Android.Manifest.Permission.ReadPhoneState }, 0);
                    return false;
                }
            }

            return true;
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            // An empty result array returns without action, leaving the splash open.
            if (grantResults.Length == 0)
            {
                return;
            }

            for (int i = 0; i < grantResults.Length; i++)
            {
                // The first denied permission decides which dialog appears and ends the method;
                // later results are not examined.
                if (grantResults[i] == Android.Content.PM.Permission.Denied)
                {
                    // If a rationale can still be shown, OK just finishes this activity; otherwise
                    // OK opens this app's settings page.
                    if (ActivityCompat.ShouldShowRequestPermissionRationale(this, permissions[i]))
                    {
                        AndroidX.AppCompat.App.AlertDialog.Builder alert = new AndroidX.AppCompat.App.AlertDialog.Builder(this);
                        alert.SetMessage(GetString(Resource.String.camera_settings_message));
                        alert.SetPositiveButton(GetString(Resource.String.ok), (sender, args) =>
                        {
                            Finish();
                        });
                        alert.Show();
                    }
                    else
                    {
                        AndroidX.AppCompat.App.AlertDialog.Builder alert = new AndroidX.AppCompat.App.AlertDialog.Builder(this);
                        alert.SetMessage(GetString(Resource.String.camera_settings_message) + System.Environment.NewLine + GetString(Resource.String.camera_settings_message_2));
                        alert.SetPositiveButton(GetString(Resource.String.ok), (sender, args) =>
                        {
                            Intent intent = new Intent(Android.Provider.Settings.ActionApplicationDetailsSettings);
                            intent.SetData(Android.Net.Uri.FromParts("package", PackageName, null));
                            StartActivityForResult(intent, 1);
                            // Resetting the flag makes OnResume run CheckPermissions again when
                            // the user comes back from settings.
                            initialized = false;
                        });
                        alert.Show();
                    }
                    return;
                }
            }

            // When every result is granted, the check is rerun and passes, and login follows after
            // the delay.
            if (CheckPermissions())
            {
                GoToLogin(true);
            }
        }
    }
}
