/*
 * Drives the app on the device through paths of the sale screen with Start, Login, Do and Until,
 * then checks the rendered screen text and the sales the test server received. The tests cover
 * messages for things that don't exist, change from a foreign-currency payment, a sale paid while
 * the server can't be reached, and an open sale taken up after logging off. The offline test
 * changes the ServerUrl setting through CrossSettings. It must set the setting back to server.Url
 * before it can expect the queued sale to be uploaded.
 */
using Plugin.Settings;

namespace Pos.Tests.App
{
    /// <summary>
    /// The sale screen's messages, change and receipt e-mail, a sale paid as the server goes
    /// away, and a sale taken up after log-off, on the device.
    /// </summary>
    public partial class AppTests
    {
        [Fact]
        public void UnknownItemAndUnknownSuspendedSaleAreSaid()
        {
            Start();
            Login("102", "2345");
            // Each check waits for the message text itself. The toast and the dialog may appear
            // only after the steps have run.
            Assert.Contains("toast: Item 99999 not found.", Until("toast:", "tap-row left_drawer 1", "type posItemInput 99999", "tap posAddItem"));
            Assert.Contains("dialog: No suspended sale found.", Until("dialog: No", "tap-row left_drawer 17", "type editText NOSUCH", "button positive"));
        }

        [Fact]
        public void ChangeIsShownAsHandedBackAndTheReceiptDialogHoldsTheMembersAddress()
        {
            Start();
            Login("102", "2345");
            Do("tap-row left_drawer 2");
            FindMember();
            Until("posContact TextView \"Gudrun Member\"", "tap LoyaltyContactDetail_AddToTransactionButton");

            // 5 dollars pay the 3.50 € coffee and 1.13 € more.
            string screen = Until("toast:", "type posItemInput 40000", "tap posAddItem", "tap posPayCurrency", "type editText USD", "button positive", "type editText 5", "button positive");
            Assert.Contains("toast: Change: 1.13  €", screen);
            // Refreshes with "screen" until the Receipt dialog shows. Its e-mail field holds the
            // address of the member attached to the sale above.
            Assert.Contains("editText EditText \"gudrun@example.com\"", Until("\"Receipt\"", "screen"));
        }

        [Fact]
        public void SalePaidAsTheServerGoesAwayIsPostedAgainOfflineAndUploadedWhenItIsBack()
        {
            Start();
            Login("102", "2345");
            // Points ServerUrl at port 1 on the loopback address so that posting the paid sale
            // fails, as the dialog and the network banner below show.
            CrossSettings.Current.AddOrUpdateValue("ServerUrl", "http://127.0.0.1:1");
            string screen = Until("dialog:", "tap-row left_drawer 1", "type posItemInput 40000", "tap posAddItem", "tap posPayCash");
            Assert.Contains("dialog: The server cannot be reached.", screen);
            Assert.Contains("network_banner TextView \"No network connection\"", screen);

            // Posted again it is kept offline (its receipt has no printer to go to offline).
            Until("Retry", "button positive", "tap-row left_drawer 20");
            // Declining the retry leaves an empty sale screen, and the server still holds no sale.
            // The sale is held offline instead.
            Assert.Contains("posTotal TextView \"\"", Do("button negative"));
            Assert.Empty(server.Data.Sales);

            // Restoring the real URL lets the network banner clear. After that the test presses
            // back until the server holds the uploaded sale.
            CrossSettings.Current.AddOrUpdateValue("ServerUrl", server.Url);
            Until(x => !x.Contains("network_banner"), "screen");
            Until(x => server.Data.Sales.Count == 1, "back");
            Assert.Single(server.Data.Sales);
        }

        [Fact]
        public void SaleTakenUpAfterLogoffShowsAndPostsInEuros()
        {
            Start();
            Login("102", "2345");
            // Adds a tea, leaves the sale screen and logs off from drawer row 10 while the sale is
            // still open.
            Do("tap-row left_drawer 1", "type posItemInput 40010", "tap posAddItem", "back", "tap-row left_drawer 10");
            Login("102", "2345");

            string screen = Do("tap-row left_drawer 1");
            // The open sale comes back after the new login with its line in euros.
            Assert.Contains("[0] \"Tea\" | \"1  3.00  €\"", screen);
            Until("posTotal TextView \"\"", "tap posPayCash");
            // The posted sale line carries the euro symbol from its currency.
            Assert.Equal("€", (string)server.Data.Sales[0].SelectToken("SaleLines[0].GrossAmount.Currency.Symbol"));
        }
    }
}
