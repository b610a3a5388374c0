using System.Reflection;
using Android.App;
using AndroidHost;
using Infrastructure.Data.SQLite.Pos.DB;
using Microsoft.Data.Sqlite;
using Presentation.Activities.Base;
using Presentation.Utils;
using Presentation.Utils.Utils;

namespace Pos.Tests.App
{
    /// <summary>
    /// The app (019) as a user works it on the device, against the back-office replacement. Each
    /// test starts the app on a fresh device: the splash creates the database and login replicates
    /// the store from the server. The app's database sits in the device's data folder, so these
    /// tests share the local database's collection.
    /// </summary>
    [Collection("LocalDatabase")]
    public partial class AppTests : IDisposable
    {
        private readonly string folder = Directory.CreateTempSubdirectory("posapp").FullName;
        private readonly OmniServer.Server server = OmniServer.Server.Start("--urls", "http://127.0.0.1:0");

        public AppTests()
        {
            Device.Reset();
            Device.DataDirectory = folder;
            SqliteHelper.CustomPath = null;
            ForgetTheProcess();
        }

        public void Dispose()
        {
            EndTheApp();
            server.Dispose();
            SqliteConnection.ClearAllPools();
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Ends the app and forgets the device's state; the app's timers outlive the device's reset.
        /// </summary>
        private static void EndTheApp()
        {
            if (Application.Context is PosApplication app)
            {
                app.Logoff();
                app.StopPingTimer();
            }
            Device.Reset();
        }

        /// <summary>
        /// The app's static state, which a new process starts without: the open sale, the
        /// terminal and the payment provider's settings service.
        /// </summary>
        private static void ForgetTheProcess()
        {
            AppData.Transaction = null;
            AppData.Terminal = null;
            typeof(AppData).GetField("settingsService", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        /// <summary>
        /// Starts the app as a provisioned device would be (with the device's further start
        /// options), and waits for the splash and the first replication, which login starts.
        /// </summary>
        private string Start(params string[] options)
        {
            Device.Main(new[] { "--pref", "ServerUrl=" + server.Url, "--pref", "StoreId=S0001", "--pref", "TerminalId=P0001" }.Concat(options).ToArray(),
                typeof(PosApplication).Assembly, new StringReader("wait 2500\n"), new StringWriter());
            for (int i = 0; i < 300 && (AppData.IsReplicating || !PreferenceUtils.GetBool(Application.Context, "FullReplicationDone")); i++)
            {
                Thread.Sleep(200);
            }
            return Do("screen");
        }

        /// <summary>
        /// Runs the commands and gives the screen after the last one.
        /// </summary>
        private static string Do(params string[] commands)
        {
            return commands.Select(Device.Execute).ToList().Last();
        }

        /// <summary>
        /// Runs the commands, then lets the app work (at most 20 s) until the screen shows what is
        /// awaited: calls to the server and the local database finish off the UI thread.
        /// </summary>
        private static string Until(Func<string, bool> done, params string[] commands)
        {
            string screen = Do(commands);
            for (int i = 0; i < 200 && !done(screen); i++)
            {
                screen = Do("wait 100");
            }
            return screen;
        }

        private static string Until(string text, params string[] commands)
        {
            return Until(screen => screen.Contains(text), commands);
        }

        private static string Login(string staffId, string password)
        {
            // Logging off reaches the login screen a moment after the tap.
            Until(screen => screen.StartsWith("== LoginActivity"), "screen");
            return Until(screen => !screen.StartsWith("== LoginActivity") || screen.Contains("dialog:"), "type loginStaffId " + staffId, "type loginPassword " + password, "tap loginButton");
        }

        private static void Broadcast(string action, string message = null)
        {
            UiThread.Run(() => BroadcastUtils.SendBroadcast(Application.Context, action, message));
        }

        [Fact]
        public void StaffLogsInWithTheReplicatedPasswordAndIsLoggedOffAutomatically()
        {
            Assert.StartsWith("== LoginActivity", Start());

            Assert.Contains("dialog: Wrong staff ID or password.", Login("102", "9999"));
            Do("button positive");
            Assert.StartsWith("== RetailHomeActivity", Login("102", "2345"));

            // Login armed the auto log-off with the terminal's default of 10 minutes.
            var timer = (System.Timers.Timer)typeof(PosApplication).GetField("autoLogoffTimer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Application.Context);
            Assert.True(timer.Enabled);
            Assert.Equal(600000, timer.Interval);

            // The broadcast the timer sends when it elapses returns to login and disarms it.
            Broadcast("Com.Melrivik.Omni.Pos.Logoff");
            Assert.StartsWith("== LoginActivity", Do("screen"));
            Assert.False(timer.Enabled);
            Assert.Equal("", PreferenceUtils.GetString(Application.Context, "StaffLoggedIn"));
        }

        [Fact]
        public void HomeReplicatesOnRequestAndFollowsReplicationAndThePing()
        {
            Start();
            Login("102", "2345");

            // A password changed in the back office reaches the terminal with the next replication.
            server.Data.Change("Staff", x => (string)x["Id"] == "103", x => x["Password"] = "7777");
            Do("tap-row left_drawer 9");
            Until(screen => !AppData.IsReplicating, "screen");
            Do("tap-row left_drawer 10");
            Assert.StartsWith("== RetailHomeActivity", Login("103", "7777"));

            Broadcast("Com.Melrivik.Omni.Pos.ReplicationStarted");
            Broadcast("Com.Melrivik.Omni.Pos.ReplicationStatusUpdated", "Items 2 of 4");
            Assert.Contains("replication_message TextView \"Items 2 of 4\"", Do("screen"));
            Broadcast("Com.Melrivik.Omni.Pos.ReplicationEnded");
            Assert.DoesNotContain("replication_bar", Do("screen"));

            // A failed call marks the server offline; the next ping (every 8 s) finds it again.
            UiThread.Run(() => AppData.NetworkManagerGetCurrent(Application.Context).SetConnectionStatus(false, NetworkChangeSource.ServerConnection));
            Assert.Contains("network_banner TextView \"No network connection\"", Do("screen"));
            Assert.DoesNotContain("network_banner", Until(screen => !screen.Contains("network_banner"), "wait 8000"));
        }

        [Fact]
        public void SaleWithALineDiscountIsPaidInCashPostedAndPrintedOnTheChosenPrinter()
        {
            Start();
            Login("102", "2345");
            // The demo printer shows what it prints.
            Do("tap-row left_drawer 7", "tap-row printerSpinner 0", "tap-row left_drawer 1");

            Do("type posItemInput 40000", "tap posAddItem", "type posItemInput 5690000400102", "tap posAddItem");
            string screen = Do("tap-row posSaleLines 0", "tap-row left_drawer 7", "type editText 10", "button positive");
            Assert.Contains("[0] \"Coffee\" | \"1  3.15  €\"", screen);
            Assert.Contains("posTotal TextView \"Total: 6.15  €\"", screen);

            screen = Until("***BARCODE", "tap posPayCash");
            Assert.Contains("Coffee 1 x 3.50", screen);
            Assert.Contains("Tea 1 x 3.00", screen);
            Assert.Contains("***BARCODE:00000P0001000000001***", screen);
            Assert.Contains("posTotal TextView \"\"", Do("button positive"));
            Assert.Single(server.Data.Sales);
        }

        [Fact]
        public void CardPaymentRunsThroughTheMockTerminal()
        {
            Start();
            Login("102", "2345");
            string screen = Do("tap-row left_drawer 7", "tap-row pedSpinner 0", "tap-row printerSpinner 0", "tap externalSettingsTestConnection");
            Assert.Contains("dialog: The connection works.", screen);

            screen = Until("CUSTOMER COPY", "button positive", "tap-row left_drawer 1", "type posItemInput 40000", "tap posAddItem", "tap posPayCard");
            Assert.Contains("posBalance TextView \"Balance: 0.00  €\"", screen);
            Assert.Contains("APPROVED", screen);
            Assert.Contains("CUSTOMER COPY", screen);

            Until("***BARCODE", "button positive");
            Until("posTotal TextView \"\"", "button positive");
            Assert.Single(server.Data.Sales);
            Assert.Equal("3", (string)server.Data.Sales[0].SelectToken("TenderLines[0].Payment.TenderType.Id"));
        }

        [Fact]
        public void SaleIsSuspendedRecalledAndVoidedWithManagerApproval()
        {
            Start();
            Login("103", "3456");
            Do("tap-row left_drawer 1", "type posItemInput 40000", "tap posAddItem");

            // The cashier may not suspend: a manager approves, then the sale gets its identifier.
            Assert.Contains("A manager must approve suspending the sale.", Do("tap-row left_drawer 16"));
            Do("type editManagerUserName 101", "type editManagerPassword 1234", "button positive", "type editText TABLE7");
            Assert.Contains("posTotal TextView \"\"", Until("posTotal TextView \"\"", "button positive"));

            string screen = Until("[0] \"Coffee\"", "tap-row left_drawer 17", "type editText table7", "button positive");
            Assert.Contains("[0] \"Coffee\"", screen);

            // A wrong manager password keeps the sale; the manager's voids it.
            Until("Wrong staff ID", "tap-row left_drawer 19", "button positive", "type editManagerUserName 101", "type editManagerPassword 9999", "button positive");
            Assert.Contains("[0] \"Coffee\"", Do("button positive"));
            screen = Until("posTotal TextView \"\"", "tap-row left_drawer 19", "button positive", "type editManagerUserName 101", "type editManagerPassword 1234", "button positive");
            Assert.Contains("posTotal TextView \"\"", screen);
            Assert.Null(AppData.Transaction);
        }

        [Fact]
        public void ItemsAreReturnedFromAReceipt()
        {
            Start();
            Login("102", "2345");
            Until("posTotal TextView \"\"", "tap-row left_drawer 1", "type posItemInput 40000", "tap posAddItem", "type posItemInput 40010", "tap posAddItem", "tap posPayCash");

            string screen = Until("\"Tea\"", "back", "tap-row left_drawer 3", "type returnReceiptNumber 00000P0001000000001", "tap returnFind");
            Assert.Contains("[1] \"Tea\" | \"Price: 3.00  €\" | \"Can Return: 1.0\"", screen);

            // One tea back, not more than was bought.
            screen = Until("Total: -3.00", "tap-row returnLines 1", "tap increaseQty:1");
            Assert.Contains("returnTotal TextView \"Total: -3.00  €\"", screen);
            Assert.Contains("returnTotal TextView \"Total: -3.00  €\"", Do("tap increaseQty:1"));

            Assert.StartsWith("== RetailHomeActivity", Until("== RetailHomeActivity", "tap returnRefund"));
            Assert.Equal(2, server.Data.Sales.Count);
            Assert.Equal("00000P0001000000001", (string)server.Data.Sales[1]["RefundedReceiptNo"]);
        }

        [Fact]
        public void MemberAndCustomerAreFoundAndPutOnTheSale()
        {
            Start();
            Login("102", "2345");
            Until("\"Gudrun Member\" |", "tap-row left_drawer 2", "type loyaltyContactSearchText Gudrun", "tap loyaltyContactSearchButton");

            string screen = Until("LoyaltyContactDetail_NameTextView", "tap-row loyaltyContactSearchList 0");
            Assert.Contains("LoyaltyContactDetail_NameTextView TextView \"Gudrun Member\"", screen);
            Assert.Contains("LoyaltyContactDetail_PointsTextView TextView \"Points: 1,200.00\"", screen);
            Assert.Contains("\"Free coffee\"", Until("Free coffee", "tap-row LoyaltyContactDetail_TabLayout 1"));

            screen = Until("posContact", "tap-row LoyaltyContactDetail_TabLayout 0", "tap LoyaltyContactDetail_AddToTransactionButton");
            Assert.StartsWith("== RetailPosActivity", screen);
            Assert.Contains("posContact TextView \"Gudrun Member\"", screen);

            // The sale comes back to home for the search; a customer found there goes on the sale.
            Until("\"Jon Jonsson\"", "tap-row left_drawer 12", "tap-row LoyaltyOrCustomer_TabLayout 1", "type customerSearchText Jon", "tap customerSearchButton");
            Assert.StartsWith("== RetailPosActivity", Until("== RetailPosActivity", "tap-row customerSearchList 0"));
            Assert.Equal("Jon Jonsson", AppData.Transaction.Customer.Name);
            Assert.Equal("Gudrun Member", AppData.Transaction.LoyaltyContact.Name);
        }

        [Fact]
        public void LogShowsTheAppsEntriesAndFiltersThemByLevel()
        {
            Start();
            Login("102", "2345");
            Logger.Log(MelriVik.Omni.Domain.DataModel.Pos.Log.LogLevel.Error, new InvalidOperationException("printer jammed"));

            string screen = Until("printer jammed", "tap-row left_drawer 8");
            Assert.Contains("LoginActivity:OnCreate", screen);
            Assert.Contains("printer jammed", screen);

            screen = Until(x => !x.Contains("OnCreate"), "tap action_log_level", "tap-row popup 0");
            Assert.Contains("action_log_level \"Error\"", screen);
            Assert.Contains("printer jammed", screen);
            Assert.DoesNotContain("LoginActivity:OnCreate", screen);
        }
    }
}
