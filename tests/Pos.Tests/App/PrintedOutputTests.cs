using AndroidHost;

namespace Pos.Tests.App
{
    /// <summary>
    /// What the printers print shows on the device, under the printer it went to.
    /// </summary>
    public partial class AppTests
    {
        [Fact]
        public void CashSalesShowTheirReceiptsFromTheChosenPrinter()
        {
            Device.BondedBluetoothDevices["74:F0:7D:00:00:02"] = "SPP-R200III";
            Start();
            Login("102", "2345");

            // The printer chosen in the settings, then a coffee paid in cash (printer tests may print meanwhile).
            string Sale(string printer, params string[] settings)
            {
                var sale = new[] { "tap-row left_drawer 1", "type posItemInput 40000", "tap posAddItem", "tap posPayCash" };
                return Until(screen => screen.Contains("printed on " + printer) && screen.Contains("| Coffee 1 x 3.50 3.50"), settings.Concat(sale).ToArray());
            }

            Assert.Contains("printed on Epson TCP:127.0.0.1:\n  | [image 402x402]\n  | Harbour Street Store\n  | Coffee 1 x 3.50 3.50\n  | Total 3.50\n  | [barcode 00000P0001000000001]\n  | [cut]",
                Sale("Epson", "tap-row left_drawer 7", "tap-row printerSpinner 5", "type printerNetworkAddress 127.0.0.1"));
            Assert.Contains("printed on Zebra 127.0.0.1:9100:\n  | [image 1x1]\n  | Harbour Street Store\n  | Coffee 1 x 3.50 3.50",
                Sale("Zebra", "back", "tap-row left_drawer 7", "tap-row printerSpinner 3"));
            Assert.Matches(@"printed on Bixolon \S+:\n  \| \[image 8x1\]\n  \| Harbour Street Store\n  \| Coffee 1 x 3.50 3.50",
                Sale("Bixolon", "back", "tap-row left_drawer 7", "tap-row printerSpinner 6"));

            // The PED printer prints on the Nets terminal.
            Assert.Contains("printed on Nets terminal:\n  | Harbour Street Store\n  | Coffee 1 x 3.50 3.50",
                Sale("Nets", "back", "tap-row left_drawer 7", "tap-row pedSpinner 4", "tap-row printerSpinner 4"));
        }
    }
}
