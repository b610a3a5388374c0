using System.Net;
using System.Net.Sockets;
using Dalmero.Terminal;
using MelriVik.Omni.Domain.Services.Pos.Setting;
using MelveDex.Domain.EFT;
using MelveDex.Domain.ExternalAccessoryManagement;
using MelveDex.Factory.Droid;

namespace Pos.Tests.Plugins
{
    /// <summary>
    /// The plugin listens on a loopback port; the terminal stand-in connects to it.
    /// </summary>
    public class DalmeroTests
    {
        private static async Task<(SettingsService, IPED)> ConnectAsync(DalmeroTerminal terminal)
        {
            // Port 0 lets the system pick a free port. The listener is stopped at once so that the
            // plugin can bind that same port.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();

            var service = new SettingsService(ExternalAccessoryType.Dalmero);
            service.SetPaymentProviderSetting(SettingType.ListenPort, port.ToString());
            await service.InitConnection();
            Assert.Equal(ConnectionStatus.Connected, service.PedConnectionStatus);

            terminal.Connect(port);
            // Polls at most 200 times at 50 ms each, about 10 seconds. On timeout it returns
            // anyway and does not throw.
            for (int i = 0; i < 200 && !terminal.Connected; i++)
            {
                await Task.Delay(50);
            }
            return (service, (IPED)service.GetEaManagement().GetEFT());
        }

        [Fact]
        public async Task PurchaseVoidRefundAndLastTransactionOverLoopback()
        {
            // The answers come in short segments: each is read whole.
            using var terminal = new DalmeroTerminal { SegmentSize = 100 };
            var (service, eft) = await ConnectAsync(terminal);
            var amount = new AmountBreakdown { TotalAmount = 150.00m, CurrencyCode = CurrencyCode.ISK };

            var purchase = await eft.PurchaseAsync(new PurchaseRequest { AmountBreakdown = amount, TransactionId = "R1" });
            Assert.Equal((AuthorizationStatus.Approved, TransactionType.Purchase), (purchase.AuthorizationStatus, purchase.TransactionType));
            Assert.Equal(("R1", "0042"), (purchase.Ids.TransactionId, purchase.Ids.EFTTransactionId));
            Assert.Equal((150m, CurrencyCode.ISK), (purchase.AmountBreakdown.TotalAmount, purchase.AmountBreakdown.CurrencyCode));
            Assert.Equal("150.00 ISK", purchase.MerchantReceipt.Lines[3].Line);
            Assert.Equal("Viðskiptavinur", purchase.CustomerReceipt.Lines.Last().Line);
            // TransAmount is in hundredths: 150.00 becomes 15000. The second request follows the
            // approved purchase.
            Assert.StartsWith("MsgType=0100&Status=0&TransAmount=15000&", terminal.Requests[0]);
            Assert.StartsWith("MsgType=0800&MsgCode=700&", terminal.Requests[1]);

            var voided = await eft.VoidAsync(new VoidRequest { AmountBreakdown = amount, TransactionId = "R2", OriginalIds = purchase.Ids });
            // The void reports the purchase's terminal id, 0042, rather than a new one.
            Assert.Equal((AuthorizationStatus.Approved, TransactionType.Void, "0042"), (voided.AuthorizationStatus, voided.TransactionType, voided.Ids.EFTTransactionId));

            var refund = await eft.RefundAsync(new RefundRequest { AmountBreakdown = amount, TransactionId = "R3" });
            Assert.Equal((AuthorizationStatus.Approved, TransactionType.Refund), (refund.AuthorizationStatus, refund.TransactionType));

            // The last transaction is read back from the terminal's last receipt.
            var last = await eft.GetLastTransactionAsync();
            // The refund took the next terminal id after the purchase, 0043, and that id is what
            // the last receipt gives back.
            Assert.Equal((TransactionType.Refund, "0043", 150m), (last.TransactionType, last.Ids.EFTTransactionId, last.AmountBreakdown.TotalAmount));
            await service.UnpairDeviceAsync();
        }

        [Fact]
        public async Task DeclinesAndRefusalsReachTheCaller()
        {
            using var terminal = new BlockedCardTerminal();
            var (service, eft) = await ConnectAsync(terminal);
            var request = new PurchaseRequest { AmountBreakdown = new AmountBreakdown { TotalAmount = 150m, CurrencyCode = CurrencyCode.ISK } };

            // An error reply raises PaymentFailed with the terminal's text.
            var failed = await Assert.ThrowsAsync<EFTException>(() => eft.PurchaseAsync(request));
            Assert.Equal((EFTException.EFTErrorCode.PaymentFailed, "Card blocked"), (failed.ErrorCode, failed.Message));

            // A declined reply (the issuer declines an amount ending in 123) comes back declined and is not confirmed.
            terminal.Blocked = false;
            request.AmountBreakdown.TotalAmount = 1123m;
            var declined = await eft.PurchaseAsync(request);
            Assert.Equal((AuthorizationStatus.Declined, "Hafnað"), (declined.AuthorizationStatus, declined.EftMessage));
            // Two requests: the blocked purchase and the declined one. A decline sends no
            // follow-up message, so no third request appears.
            Assert.Equal(2, terminal.Requests.Count);

            // The terminal takes whole amounts only: 150.50 is refused before anything is sent.
            request.AmountBreakdown.TotalAmount = 150.50m;
            var invalid = await Assert.ThrowsAsync<EFTException>(() => eft.PurchaseAsync(request));
            Assert.Equal(EFTException.EFTErrorCode.PaymentInvalidRequest, invalid.ErrorCode);
            // The count is still 2, which shows that 150.50 never reached the terminal.
            Assert.Equal(2, terminal.Requests.Count);
            await service.UnpairDeviceAsync();
        }

        // The card is blocked: the terminal answers a purchase with an error.
        private class BlockedCardTerminal : DalmeroTerminal
        {
            /// <summary>
            /// A public field, so the test can turn blocking off partway through.
            /// </summary>
            public bool Blocked = true;

            protected override string Answer(Dictionary<string, string> request)
            {
                // While blocked, every request gets MsgType 0190 with the text in ResponseCode,
                // and that text becomes the exception message.
                return Blocked ? "MsgType=0190&ResponseCode=Card blocked&" : base.Answer(request);
            }
        }
    }
}
