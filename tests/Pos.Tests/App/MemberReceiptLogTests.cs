/*
 * Device tests that each start the app against the test server, log staff in with Login and drive
 * the screens through Do and Until. They then read back what the screen shows, the sale held in
 * AppData, the server's data or files in the app's external files folder. FindMember is the shared
 * search step for the member test. The launch-extras test uses Restart, so its extras reach a new
 * process that already holds the store replicated by its first Start. The guide test logs off and
 * logs in as another staff member to show that the guide is recorded per staff member.
 */
using Android.App;
using Android.Content;
using AndroidHost;
using MelriVik.Omni.Domain.DataModel.Pos.Hints;
using Presentation.Activities.Login;
using Presentation.Models;
using Presentation.Utils;

namespace Pos.Tests.App
{
    /// <summary>
    /// A member's purchases and offers, the inventory app's login, the X and Z reports, the tender
    /// lines of a sale, the log's e-mail and copy actions and the sale screen's guide, on the device.
    /// </summary>
    public partial class AppTests
    {
        /// <summary>
        /// Callers must already be on the member search screen; the result is the detail screen of
        /// the first hit for "Gudrun".
        /// </summary>
        private static string FindMember()
        {
            Until("\"Gudrun Member\" |", "type loyaltyContactSearchText Gudrun", "tap loyaltyContactSearchButton");
            return Until("LoyaltyContactDetail_NameTextView", "tap-row loyaltyContactSearchList 0");
        }

        [Fact]
        public void MembersPurchaseOpensWithItsLinesTotalsAndPaymentAndAnOfferIsPicked()
        {
            Start();
            Login("102", "2345");
            Do("tap-row left_drawer 2");
            FindMember();
            Until("posContact TextView \"Gudrun Member\"", "tap LoyaltyContactDetail_AddToTransactionButton");
            // The member goes on the sale before it is paid, so the paid sale becomes one of her
            // purchases; waiting for "Receipt" lets the payment finish before the receipt is
            // closed.
            Until("Receipt", "type posItemInput 40000", "tap posAddItem", "tap posPayCash");
            Until("posTotal TextView \"\"", "button positive");

            Do("tap-row left_drawer 12");
            FindMember();
            // The detail's third tab lists the member's purchases, and the store's name shows once
            // the sale just paid is listed there.
            Until("Harbour Street Store", "tap-row LoyaltyContactDetail_TabLayout 2");
            string screen = Until("Total", "tap-row LoyaltyContactTransactions_List 0");
            Assert.StartsWith("== LoyaltyContactTransactionDetailActivity", screen);
            // The detail lists the lines first, then the total in row 2 and the tender in row 4:
            // one coffee at 3.50, paid entirely in cash.
            Assert.Contains("[0] \"Coffee\" | \"1\" | \"3.50  €\"", screen);
            Assert.Contains("[2] \"Total\" | \"3.50  €\"", screen);
            Assert.Contains("[4] \"Cash:\" | \"3.50  €\"", screen);

            Until("muffins", "back", "tap-row LoyaltyContactDetail_TabLayout 1");
            // The first tap on the fourth offer asks to pick it; after the positive button, a
            // second tap shows it as selected.
            Assert.Contains("[positive: I want this]", Do("tap-row LoyaltyContactDetail_OfferAndCoupon_List 3"));
            Assert.Contains("[positive: Selected]", Do("button positive", "tap-row LoyaltyContactDetail_OfferAndCoupon_List 3"));
        }

        [Fact]
        public void InventoryAppLogsStaffInWithTheStoredPassword()
        {
            // The first Start creates the database and replicates the staff, so the restarted
            // process can check the passwords in its extras against stored data.
            Start();
            // The inventory app starts the POS with its staff in the launch extras.
            Restart("--extra", "StaffId=102", "--extra", "Password=9999");
            // A wrong password in the extras ends in the login error dialog, not on home.
            Assert.Contains("dialog: Wrong staff ID or password.", Until("dialog:", "screen"));
            Restart("--extra", "StaffId=102", "--extra", "Password=2345");
            Assert.StartsWith("== RetailHomeActivity", Until(screen => screen.StartsWith("== RetailHomeActivity"), "screen"));
            Assert.Equal("102", AppData.Terminal.Staff.Id);
        }

        [Fact]
        public void XAndZReportsArePrintedOnTheChosenPrinterAfterReplication()
        {
            Start();
            Login("102", "2345");
            // Drawer row 9 starts a replication, and the reports are asked for only once it has
            // ended.
            Until(screen => !AppData.IsReplicating, "tap-row left_drawer 9");
            Do("tap-row left_drawer 7", "tap-row printerSpinner 0");

            Assert.Contains("dialog: X report S0001 P0001 staff 102", Until("X report S0001", "tap-row left_drawer 4"));
            // The positive button closes the X report dialog before the Z report is requested;
            // each report names the store, terminal and staff member.
            Assert.Contains("dialog: Z report S0001 P0001 staff 102", Until("Z report S0001", "button positive", "tap-row left_drawer 5"));
        }

        [Fact]
        public void TenderLineOfTheSaleIsVoided()
        {
            Start();
            Login("102", "2345");
            // A tender of 1 on the 3.50 coffee records 1.00 in cash and leaves the sale open, so
            // 2.50 stays on the balance.
            Do("tap-row left_drawer 1", "type posItemInput 40000", "tap posAddItem", "type posTenderAmount 1", "tap posPayCash");

            string screen = Do("tap-row left_drawer 18");
            Assert.Contains("[0] \"Cash\" | \"1.00  €\"", screen);
            Assert.Contains("tenderLinesBalance TextView \"Balance: 2.50  €\"", screen);
            // Voiding the only cash line puts the whole 3.50 back on the balance and leaves the
            // sale without tender lines.
            screen = Do("tap-row tenderLinesList 0", "button positive");
            Assert.DoesNotContain("[0]", screen);
            Assert.Contains("Balance: 3.50  €", screen);
            Assert.Empty(AppData.Transaction.TenderLines);
        }

        [Fact]
        public void LogsAreSentWithTheDatabaseAndTheDatabaseIsCopiedToDocuments()
        {
            Start();
            Login("102", "2345");
            // Waiting for "OnCreate" lets the log screen load its entries before its actions are
            // used.
            Until("OnCreate", "tap-row left_drawer 8");

            Assert.Contains("intent: android.intent.action.CHOOSER", Do("tap sendLogs"));
            string external = Application.Context.GetExternalFilesDir(null).Path;
            // Sending logs opens the share chooser and leaves android_logs.txt in the external
            // files folder, holding the app's log entries.
            Assert.Contains("RetailHomeActivity", File.ReadAllText(Path.Combine(external, "android_logs.txt")));
            Assert.Contains("intent: android.intent.action.CHOOSER", Do("tap sendLogsAndDatabase"));
            // Sending with the database also leaves a copy of the database file in the same
            // folder.
            Assert.True(File.Exists(Path.Combine(external, "MelriVikMobilePos.db3")));

            Assert.Contains("toast: The database was copied to Documents.", Do("tap action_copy_db_to_documents"));
            // The copy goes to a Documents folder inside the app's external files folder.
            Assert.True(File.Exists(Path.Combine(external, "Documents", "MelriVikMobilePos.db3")));
        }

        [Fact]
        public void SaleScreenShowsItsGuideOnceToEachStaffMember()
        {
            const string guide = "overlay: \"Add items\" | \"Type an item id or scan a barcode to add it to the sale.\"";
            Start();
            Login("102", "2345");
            Assert.Contains(guide, Do("tap-row left_drawer 1"));
            // A touch anywhere dismisses it, and the same staff member does not see it again.
            Assert.DoesNotContain("overlay:", Do("type posItemInput 40000"));
            Assert.DoesNotContain("overlay:", Do("back", "tap-row left_drawer 1"));

            // Drawer row 10 logs staff 102 off; staff 103 has not seen the guide yet, so it shows
            // again.
            Do("back", "tap-row left_drawer 10");
            Login("103", "3456");
            Assert.Contains(guide, Do("tap-row left_drawer 1"));
        }
    }
}
