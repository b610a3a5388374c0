/*
 * Two device tests that log staff 102 in and drive the app from its drawer, using Start, Login, Do
 * and Until from the other parts of AppTests. One records a float entry of 100 and a banking entry
 * of 40, then checks that both totals show on the X report. The other sends a scanner broadcast to
 * the item lookup and adds the item it finds to the sale.
 */
namespace Pos.Tests.App
{
    public partial class AppTests
    {
        [Fact]
        public void FloatEntryAndTenderDropFromHomeShowOnTheXReport()
        {
            Start();
            Login("102", "2345");
            // The demo printer shows what it prints.
            Do("tap-row left_drawer 7", "tap-row printerSpinner 0");

            Assert.Contains("dialog \"Float entry…\"", Do("tap-row left_drawer 11"));
            // The entry is saved off the UI thread, so the test waits until no progress line is
            // left before it opens the next drawer item.
            Until(screen => !screen.Contains("progress:"), "type editText 100", "button positive");
            Assert.Contains("dialog \"Banking entry…\"", Do("tap-row left_drawer 12"));
            Until(screen => !screen.Contains("progress:"), "type editText 40", "button positive");

            string report = Until("X report S0001", "tap-row left_drawer 4");
            Assert.Contains("Float entries 100.00", report);
            Assert.Contains("Tender drops 40.00", report);
        }

        [Fact]
        public void ScannedItemIsLookedUpWithPriceStockAndCrossSellAndAddedToTheSale()
        {
            Start();
            Login("102", "2345");
            Do("tap-row left_drawer 1", "tap-row left_drawer 1");

            // The barcode arrives as a broadcast with the code in its data extra, and the wait
            // ends only once the cross-sell row "Mug" shows.
            string screen = Until("\"Mug\"", "broadcast melrivik.barcode.honeywell data=5690000400001");
            Assert.Contains("itemLookupName TextView \"Coffee\"", screen);
            Assert.Contains("itemLookupPrice TextView \"Price: 3.50  €\"", screen);
            Assert.Contains("[0] \"Harbour Street Store\" | \"Harbour Street 1, 101, Reykjavik\" | \"25\"", screen);
            Assert.Contains("[0] \"Muffin\"", screen);
            Assert.Contains("[1] \"Mug\"", screen);

            Assert.Contains("[0] \"Coffee\" | \"1  3.50  €\"", Until("\"Coffee\" |", "tap itemLookupAdd"));
        }
    }
}
