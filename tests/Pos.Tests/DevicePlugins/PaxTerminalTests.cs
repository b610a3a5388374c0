/*
 * Covers two plugins that share one PAX terminal. The SytaRen payment plugin is driven through
 * Android intents that PaxPaymentApp answers. Both the SytaRen and the Hardware plugins are then
 * checked for printing and barcode reading. TerminalPrinter.Log and TerminalScanner.Rear are
 * static, so the printer check clears the log before each plugin, and each scan presents its code
 * just before it is read. The payment test runs purchase, refund, void, last transaction and
 * decline in order, so the last-transaction check depends on the void before it.
 */
using Android.App;
using Android.Content;
using TerminalPrinter = Com.Pax.Dal.TerminalPrinter;
using TerminalScanner = Com.Pax.Dal.TerminalScanner;
using MelveDex.Domain.EFT;
using MelveDex.Domain.ExternalAccessoryManagement;
using Pax.PaymentApp;
using Hardware = MelveDex.Plugin.Pax.Hardware;
using SytaRen = MelveDex.Plugin.SytaRen.PAX.Droid;

namespace Pos.Tests.DevicePlugins
{
    // Both plugins drive the one PAX terminal (its printer and scanner), so their tests run in one class.
    public class PaxTerminalTests
    {
        /// <summary>
        /// Takes the initiation call as a delegate, so every intent is checked for the NewTask and
        /// ClearTask flags before PaxPaymentApp answers it. Unlike the Nets helper, no result code
        /// is passed to ProcessResponse.
        /// </summary>
        static TransactionResponse Pay(IPIS eft, Func<IPIS, object> start)
        {
            var intent = (Intent)start(eft);
            Assert.Equal(ActivityFlags.NewTask | ActivityFlags.ClearTask, intent.Flags);
            return eft.ProcessResponse(new AndroidResponse { Intent = PaxPaymentApp.Answer(intent), Context = Application.Context });
        }

        static AmountBreakdown Amount(decimal total) => new AmountBreakdown { TotalAmount = total, CurrencyCode = CurrencyCode.EUR };

        [Fact]
        public void SytaRen_purchase_refund_void_and_last_transaction_come_back_from_the_PAX_payment_app()
        {
            // The EFT interface is taken without calling InitAsync first.
            var eft = (IPIS)new SytaRen.EAManagement("pay").GetEFT();

            var sale = Pay(eft, e => e.GetPurchaseInitiationService(new PurchaseRequest { AmountBreakdown = Amount(12.34m), TransactionId = "S1" }, "com.pos", "posapp"));
            // This plugin reports a purchase as TransactionType.Sale, where the Adyen and Nets
            // plugins report Purchase.
            Assert.Equal((TransactionType.Sale, AuthorizationStatus.Approved, 12.34m, "S1"), (sale.TransactionType, sale.AuthorizationStatus, sale.AmountBreakdown.TotalAmount, sale.Ids.TransactionId));
            Assert.Equal("541333******9999", sale.CardDetails.CardNumber);
            Assert.Contains(sale.MerchantReceipt.Lines, l => l.Line == "MERCHANT COPY");

            var refund = Pay(eft, e => e.GetRefundInitiationService(new RefundRequest { AmountBreakdown = Amount(5m), TransactionId = "S2" }, "com.pos", "posapp"));
            Assert.Equal((TransactionType.Refund, AuthorizationStatus.Approved), (refund.TransactionType, refund.AuthorizationStatus));

            var voided = Pay(eft, e => e.GetVoidInitiationService(new VoidRequest { AmountBreakdown = Amount(12.34m), TransactionId = "S1" }, "com.pos", "posapp"));
            // Unlike the Nets plugin, a void here keeps its own Void type.
            Assert.Equal((TransactionType.Void, AuthorizationStatus.Approved), (voided.TransactionType, voided.AuthorizationStatus));

            var last = Pay(eft, e => e.GetLastTransaction("com.pos", "posapp"));
            // The last transaction is the void, reported under the voided sale's id S1.
            Assert.Equal((TransactionType.Void, "S1"), (last.TransactionType, last.Ids.TransactionId));

            // The issuer declines; the app's link says so and no result file is read.
            var declined = Pay(eft, e => e.GetPurchaseInitiationService(new PurchaseRequest { AmountBreakdown = Amount(1.23m), TransactionId = "S3" }, "com.pos", "posapp"));
            // The decline still comes back as a response carrying the request's id S3, not as an
            // exception.
            Assert.Equal((AuthorizationStatus.Declined, "S3"), (declined.AuthorizationStatus, declined.Ids.TransactionId));
        }

        [Fact]
        public async Task Both_plugins_print_on_the_terminal_printer_and_read_its_scanner()
        {
            var sytaRen = new SytaRen.EAManagement("print");
            var hardware = new Hardware.EAManagement("print");
            await sytaRen.InitAsync();
            await hardware.InitAsync();
            Assert.Equal(ConnectionStatus.Connected, await hardware.GetConnectionStatusAsync());

            // Each plugin is used through IPrinter. Its printer service is then cast in turn to
            // the receipt-printing and line-feed interfaces.
            foreach (IPrinter plugin in new IPrinter[] { sytaRen, hardware })
            {
                // The log is static and shared, so clearing it for each plugin keeps the first
                // plugin's entries out of the second plugin's check.
                TerminalPrinter.Log.Clear();
                var printer = plugin.GetPrinterService();
                var lines = new List<ReceiptLine> { new ReceiptLine { Line = " TOTAL 12.34", TextSize = TextSize.Medium }, new ReceiptLine { Line = "VISA", TextWeight = TextWeight.Bold } };
                Assert.True(await ((IReceiptPrinting)printer).PrintAsync(lines));
                Assert.True(await ((ILineFeedPrinting)printer).LineFeed());
                // Only the first two entries are compared, so the line feed's output goes
                // unchecked. The medium line is centred and keeps its leading space. The bold line
                // is left aligned.
                Assert.Equal(new[] { "Center 15:  TOTAL 12.34", "Left 26 style 60: VISA" }, TerminalPrinter.Log.Take(2));
            }

            string read = null;
            var reader = sytaRen.GetBarcodeReaderService();
            // The handler keeps the code and ignores the type argument.
            reader.BarcodeRead += (code, type) => read = code;
            TerminalScanner.Rear.Present("5701234567892");
            reader.PowerOn();
            // BarcodeRead must already have been raised by the time PowerOn returns, because the
            // code was presented before power-on.
            Assert.Equal("5701234567892", read);

            TerminalScanner.Rear.Present("4006381333931");
            // The Hardware plugin reads through IReader with a request, not an event, and returns
            // the code in Data.
            var response = await ((IReader)hardware).ReadAsync(new ReaderRequest { ReadType = ReadType.Barcode });
            Assert.Equal("4006381333931", response.Data);
        }
    }
}
