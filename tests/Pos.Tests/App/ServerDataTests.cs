/*
 * Checks what the app does with data the test server supplies: paying a member's sale with points,
 * showing the offline receipt when the device has no network, and leaving a voided sale out of the
 * X report. Each test logs in, drives the screens, and then reads what was posted from
 * server.Data.Sales. The offline test sets Device.NetworkConnected back in a finally, so later
 * tests see a connected device even when an assertion fails.
 */
using AndroidHost;

namespace Pos.Tests.App
{
    /// <summary>
    /// What the app needs from the back office's data and reports: a points tender and rate, the
    /// offline receipt template, and X reports without voided sales, on the device.
    /// </summary>
    public partial class AppTests
    {
        [Fact]
        public void MembersSaleIsPaidWithPoints()
        {
            Start();
            Login("102", "2345");
            Do("tap-row left_drawer 2");
            FindMember();
            Until("posContact TextView \"Gudrun Member\"", "tap LoyaltyContactDetail_AddToTransactionButton");

            // Waits on the server, not the screen. Paying with points finishes the sale and posts
            // it.
            Until(screen => server.Data.Sales.Count == 1, "type posItemInput 40000", "tap posAddItem", "tap posPayPoints");
            var sale = server.Data.Sales.Single();
            Assert.Equal("Gudrun Member", (string)sale.SelectToken("LoyaltyContact.Name"));
            Assert.Equal("Points", (string)sale.SelectToken("TenderLines[0].Payment.TenderType.Name"));
            // The points tender covers the whole 3.50 price of the coffee.
            Assert.Equal(3.5m, (decimal)sale.SelectToken("TenderLines[0].Payment.Amount.Value"));
        }

        [Fact]
        public void SaleWithoutNetworkPrintsTheOfflineReceipt()
        {
            Start();
            Login("102", "2345");
            // With printer row 0 the receipt text shows on the screen, where the Until calls below
            // look for it.
            Do("tap-row left_drawer 7", "tap-row printerSpinner 0");
            Device.NetworkConnected = false;
            try
            {
                string screen = Until("Offline receipt", "tap-row left_drawer 1", "type posItemInput 40000", "tap posAddItem", "tap posPayCash");
                Assert.Contains("Staff Bjorn", screen);
                Assert.Contains("Coffee (1)", screen);
                Assert.Contains("Total EUR", screen);
                // While the device is offline, no sale reaches the server.
                Assert.Empty(server.Data.Sales);
            }
            finally
            {
                Device.NetworkConnected = true;
            }
        }

        [Fact]
        public void XReportLeavesTheVoidedSaleOut()
        {
            Start();
            Login("101", "1234");
            Do("tap-row left_drawer 7", "tap-row printerSpinner 0", "tap-row left_drawer 1", "type posItemInput 40000", "tap posAddItem");
            // Drawer row 19, confirmed, voids the open coffee sale. The voided sale is still
            // posted, so the server holds one sale before the tea sale.
            Until(screen => server.Data.Sales.Count == 1, "tap-row left_drawer 19", "button positive");
            Until("***BARCODE", "type posItemInput 40010", "tap posAddItem", "tap posPayCash");
            Assert.Equal(2, server.Data.Sales.Count);

            // Only the tea sale is counted: one sale, total 3.00. The voided coffee sale is left
            // out.
            string report = Until("X report S0001", "button positive", "back", "tap-row left_drawer 4");
            Assert.Contains("Sales 1", report);
            Assert.Contains("Total 3.00", report);
        }
    }
}
