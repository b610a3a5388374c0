/*
 * Card payments through two payment apps that PaymentApps.Install puts on the device before the
 * app starts. Each test adds an item and first pays an amount the issuer declines, checking that
 * nothing is tendered and the balance stays. It then pays again and follows the approved customer
 * copy, the receipt with the sale's barcode and the cleared sale screen, and checks the masked
 * card number the server received. The first provider is chosen by launch preferences. The second
 * is picked in settings, and the test waits until the terminal has connected to the listening
 * plugin before paying.
 */
using AndroidHost;

namespace Pos.Tests.App
{
    public partial class AppTests
    {
        [Fact]
        public void CardPaymentRunsThroughThePaxPaymentApp()
        {
            PaymentApps.Install();
            // The PAX provider is provisioned (the settings screen doesn't list it), with the demo printer.
            Start("--pref", "SelectedExternalAccessory=51", "--pref", "SelectedPrinter=3");
            Login("102", "2345");
            Do("tap-row left_drawer 1", "type posItemInput 40000", "tap posAddItem");

            // The issuer declines an amount ending in 123: nothing is tendered.
            string screen = Do("type posTenderAmount 1.23", "tap posPayCard");
            Assert.Contains("intent: android.intent.action.VIEW pax://payment?", screen);
            Assert.Contains("dialog: The payment failed.", screen);
            // The declined 1.23 leaves the coffee's whole 3.50 owing.
            Assert.Contains("posBalance TextView \"Balance: 3.50  €\"", screen);

            screen = Until("CUSTOMER COPY", "button positive", "tap posPayCard");
            // The second payment, made without typing an amount, brings the balance to 0.00.
            Assert.Contains("posBalance TextView \"Balance: 0.00  €\"", screen);
            Assert.Contains("APPROVED", screen);
            Until("***BARCODE", "button positive");
            Until("posTotal TextView \"\"", "button positive");
            Assert.Single(server.Data.Sales);
            Assert.Equal("541333******9999", (string)server.Data.Sales[0].SelectToken("TenderLines[0].Payment.CardNumber"));
        }

        [Fact]
        public void CardPaymentRunsThroughTheDalmeroTerminal()
        {
            PaymentApps.Install();
            Start();
            Login("102", "2345");
            // The sale screen starts the plugin, which listens; the terminal then connects.
            Do("tap-row left_drawer 7", "tap-row pedSpinner 6", "tap-row printerSpinner 0");
            // The sale screen has to be open for the plugin to listen, so the wait runs until the
            // terminal reports it is connected.
            Until(_ => PaymentApps.Dalmero.Connected, "tap-row left_drawer 1");
            Do("type posItemInput 40010", "tap posAddItem", "tap-row posSaleLines 0", "tap-row left_drawer 5", "type editText 50", "button positive");

            // The terminal takes whole amounts; the issuer declines one ending in 123.
            string screen = Until("The payment failed.", "type posTenderAmount 123", "tap posPayCard");
            // The declined 123 tenders nothing, so the whole 150.00 the sale owes after the
            // discount steps stays on the balance.
            Assert.Contains("posBalance TextView \"Balance: 150.00  €\"", screen);

            // This terminal's receipt has its own wording, so the wait is on its own heading text.
            screen = Until("Viðskiptavinur", "button positive", "tap posPayCard");
            Assert.Contains("posBalance TextView \"Balance: 0.00  €\"", screen);
            Assert.Contains("Samþykkt", screen);
            Until("***BARCODE", "button positive");
            Until("posTotal TextView \"\"", "button positive");
            Assert.Single(server.Data.Sales);
            Assert.Equal("************1234", (string)server.Data.Sales[0].SelectToken("TenderLines[0].Payment.CardNumber"));
        }
    }
}
