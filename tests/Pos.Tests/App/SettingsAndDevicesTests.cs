using AndroidHost;
using Presentation.Utils;
using EpsonPrinter = Com.Epson.Epos2.Printer.Printer;

namespace Pos.Tests.App
{
    /// <summary>
    /// The accessory settings, a card payment through the Nets payment app, scanner wedges and
    /// the payment terminal's connection, as a user works them on the device.
    /// </summary>
    public partial class AppTests
    {
        [Fact]
        public void AccessorySettingsRegisterTheTerminalAndKeepTheChosenNetworkPrinter()
        {
            EpsonPrinter.Received.Remove("TCP:127.0.0.1");
            Start();
            Login("102", "2345");

            // Only Verifone Point registers; registering connects it.
            Assert.Contains("dialog: The terminal is registered.", Do("tap-row left_drawer 7", "tap-row pedSpinner 7", "tap externalSettingsRegister"));
            Assert.Contains("dialog: The terminal is unregistered.", Do("button positive", "tap externalSettingsUnRegister"));

            // Nets brings its own settings; a ticked box is written to the plugin.
            string screen = Do("button positive", "tap-row pedSpinner 4");
            Assert.DoesNotContain("externalSettingsRegister", screen);
            Assert.Contains("dialog: The connection works.", Do("tap eftSettingBoolean", "tap externalSettingsTestConnection"));

            // An Epson TM-T88 on the network; an address that is none is refused.
            screen = Do("button positive", "tap-row printerSpinner 6", "tap-row printModelSpinner 17", "type printerNetworkAddress 127.0.0.256");
            Assert.Contains("printerNetworkAddressLayout TextInputLayout \"Printer IP address\" error=", screen);
            Do("type printerNetworkAddress 127.0.0.1");

            screen = Do("tap-row left_drawer 8", "tap-row left_drawer 7");
            Assert.Contains("pedSpinner Spinner \"Nets Smart POS\"", screen);
            Assert.Contains("eftSettingBoolean CheckBox [ ] \"Automatically print receipts on terminal\"", screen);
            Assert.Contains("printerSpinner Spinner \"Epson Epos (Network)\"", screen);
            Assert.Contains("printModelSpinner Spinner \"TMT88\"", screen);
            Assert.Contains("printerNetworkAddress TextInputEditText \"127.0.0.1\"", screen);

            // The X report comes out on that printer.
            Until(x => EpsonPrinter.Received.ContainsKey("TCP:127.0.0.1"), "tap-row left_drawer 4");
            Assert.Contains("X", string.Join("\n", EpsonPrinter.Received["TCP:127.0.0.1"]));
        }

        [Fact]
        public void CardPaymentRunsThroughTheNetsPaymentApp()
        {
            PaymentApps.Install();
            Start();
            Login("102", "2345");
            Do("tap-row left_drawer 7", "tap-row pedSpinner 4", "tap-row printerSpinner 0", "tap-row left_drawer 1", "type posItemInput 40000", "tap posAddItem");

            // The issuer declines an amount ending in 123: nothing is tendered.
            string screen = Do("type posTenderAmount 1.23", "tap posPayCard");
            Assert.Contains("intent: eu.nets.lab.smartpos.sdk.PAYMENT", screen);
            Assert.Contains("dialog: The payment failed.", screen);
            Assert.Contains("posBalance TextView \"Balance: 3.50  €\"", screen);

            screen = Until("CUSTOMER RECEIPT", "button positive", "tap posPayCard");
            Assert.Contains("posBalance TextView \"Balance: 0.00  €\"", screen);
            Assert.Contains("AUTHORISED", screen);
            Until("***BARCODE", "button positive");
            Until("posTotal TextView \"\"", "button positive");
            Assert.Single(server.Data.Sales);
            Assert.Equal("************0002", (string)server.Data.Sales[0].SelectToken("TenderLines[0].Payment.CardNumber"));
        }

        [Fact]
        public void ScannedBarcodesAddItemsToTheSale()
        {
            Start();
            Login("102", "2345");

            // A scan on the home screen waits for the sale screen.
            Do("broadcast MelriVik.Moto.TC55 com.motorolasolutions.emdk.datawedge.data_string=5690000400102");
            Assert.Contains("[0] \"Tea\" | \"1  3.00  €\"", Until("[0] \"Tea\"", "tap-row left_drawer 1"));
            Assert.Contains("[0] \"Tea\" | \"2  6.00  €\"", Until("\"2  6.00", "broadcast melrivik.barcode.honeywell data=5690000400102"));
        }

        [Fact]
        public void PaymentTerminalConnectsWhenTheSaleScreenResumes()
        {
            Start();
            Login("102", "2345");
            string screen = Do("tap-row left_drawer 7", "tap-row pedSpinner 4");
            Assert.Contains("ped_banner TextView \"Payment terminal not connected\"", screen);

            Assert.DoesNotContain("ped_banner", Until(x => !x.Contains("ped_banner"), "tap-row left_drawer 1"));
            Assert.True(AppData.SettingsService.ConnectionInitialized);
            Assert.DoesNotContain("ped_banner", Do("back"));
        }
    }
}
