using Android.App;
using Android.Views;
using Android.Widget;
using AndroidHost;
using Infrastructure.Data.SQLite.Pos.DB;
using Presentation;

namespace Pos.Tests.Host
{
    /// <summary>
    /// The Android build's resource step and the device that starts the app (019) the way Android
    /// does. The app's database sits in the device's data folder, so these tests share the local
    /// database's collection.
    /// </summary>
    [Collection("LocalDatabase")]
    public class DeviceTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own folder.
        /// </summary>
        private readonly string folder = Directory.CreateTempSubdirectory("posdevice").FullName;

        public DeviceTests()
        {
            Device.Reset();
            Device.DataDirectory = folder;
            // With no custom path, SqliteHelper.DatabaseFilePath is placed under the device
            // folder, which the start-up test checks with StartsWith.
            SqliteHelper.CustomPath = null;
        }

        public void Dispose()
        {
            Device.Reset();
            // Pooled connections keep the database file open, and the folder could not be deleted
            // while they do.
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            try
            {
                Directory.Delete(folder, true);
            }
            catch (IOException)
            {
                // Work the app started (its log) may still be writing to the folder.
            }
        }

        [Fact]
        public void ResourceStepNumbersAsAaptAndLayoutsInflateWithTheirTexts()
        {
            // Types take 0x7f01, 0x7f02... in aapt2's order, names count up in ordinal order.
            int[] byType = { Resource.Attribute.actionBarSize, Resource.Boolean.isTablet, Resource.Color.white, Resource.Dimension.spacing, Resource.Drawable.omni_logo_icon, Resource.Id.content_frame, Resource.Layout.activity_base, Resource.Menu.log_menu_main, Resource.Mipmap.ic_launcher, Resource.String.ok, Resource.Style.ActionBarTextStyle };
            Assert.Equal(0x7f010000, Resource.Attribute.actionBarSize);
            Assert.Equal(byType.OrderBy(id => id), byType);
            // Shifting right by 16 and masking with 0xff keeps the type byte: 0x7f010000 >> 16 is
            // 0x7f01, and & 0xff leaves 1. The eleven listed types must therefore read 1 to 11, in
            // the listed order.
            Assert.Equal(Enumerable.Range(1, byType.Length), byType.Select(id => (id >> 16) & 0xff));
            // In ordinal order uppercase 'O' (0x4F) comes before lowercase 'o' (0x6F), so "Ok"
            // gets the smaller id.
            Assert.True(Resource.String.Ok < Resource.String.ok);

            var activity = new Activity();
            activity.SetContentView(Resource.Layout.activity_base);

            Assert.Equal(ViewStates.Gone, activity.FindViewById(Resource.Id.connection_banner).Visibility);
            Assert.Equal(activity.GetString(Resource.String.banner_no_network), activity.FindViewById<TextView>(Resource.Id.network_banner).Text);
            Assert.IsType<FrameLayout>(activity.FindViewById(Resource.Id.content_frame));
        }

        [Fact]
        public void AppStartsThroughTheSplashOnTheLoginScreen()
        {
            var output = new StringWriter();

            int exitCode = Device.Main(new[] { "--pref", "TerminalId=T0001" }, typeof(Presentation.Activities.Base.PosApplication).Assembly, new StringReader("wait 2500\nquit\n"), output);

            // The output echoes each command after "> ". Splitting on the wait leaves the splash
            // screen in the first part and the screen after 2.5 seconds in the second.
            string[] screens = output.ToString().Split("> wait 2500");
            Assert.Equal(0, exitCode);
            Assert.StartsWith("== PosSplashActivity", screens[0]);
            Assert.Contains("permission android.permission.CAMERA: granted", screens[0]);
            Assert.StartsWith("== LoginActivity", screens[1].Trim());
            Assert.True(File.Exists(SqliteHelper.DatabaseFilePath));
            Assert.StartsWith(folder, SqliteHelper.DatabaseFilePath);
            // The --pref option is written into the default shared preferences before the app
            // reads them.
            Assert.Equal("T0001", Android.Preferences.PreferenceManager.GetDefaultSharedPreferences(Application.Context).GetString("TerminalId", null));
        }
    }
}
