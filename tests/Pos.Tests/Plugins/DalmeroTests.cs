using System.Net;
using System.Net.Sockets;
using System.Text;
using MelriVik.Omni.Domain.Services.Pos.Setting;
using MelveDex.Domain.EFT;
using MelveDex.Domain.ExternalAccessoryManagement;
using MelveDex.Factory.Droid;

namespace Pos.Tests.Plugins
{
    /// <summary>
    /// The plugin listens on a loopback port; the test plays the terminal that connects to it.
    /// </summary>
    public class DalmeroTests
    {
        private const string ReceiptText = "SALA\nUpphæð 150 ISK\n[X][X]SALA\nViðskiptavinur";

        private static Dictionary<string, string> Fields(string message)
        {
            return message.Split('&', StringSplitOptions.RemoveEmptyEntries).Select(f => f.Split('=')).ToDictionary(f => f[0], f => f[1]);
        }

        private static async Task<(SettingsService, IPED, List<string>)> ConnectAsync(Func<Dictionary<string, string>, string> answer)
        {
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();

            var service = new SettingsService(ExternalAccessoryType.Dalmero);
            service.SetPaymentProviderSetting(SettingType.ListenPort, port.ToString());
            await service.InitConnection();
            Assert.Equal(ConnectionStatus.Connected, service.PedConnectionStatus);

            var requests = new List<string>();
            var terminal = new TcpClient();
            await terminal.ConnectAsync(IPAddress.Loopback, port);
            _ = Task.Run(async () =>
            {
                var stream = terminal.GetStream();
                var buffer = new byte[16384];
                int read;
                while ((read = await stream.ReadAsync(buffer)) > 0)
                {
                    string request = Encoding.Latin1.GetString(buffer, 0, read);
                    requests.Add(request);
                    await stream.WriteAsync(Encoding.Latin1.GetBytes(answer(Fields(request))));
                }
            });
            // The plugin takes the terminal once its listener has accepted it.
            await Task.Delay(200);
            return (service, (IPED)service.GetEaManagement().GetEFT(), requests);
        }

        private static string Answer(Dictionary<string, string> request)
        {
            return request["MsgType"] switch
            {
                "0100" => $"MsgType=0110&Approved=1&MsgID=0042&TransAmount={request["TransAmount"]}&TransCurrency={request["TransCurrency"]}&CardNumber=************1234&ResponseText=Samþykkt&Receipt={ReceiptText}&",
                "0200" => $"MsgType=0210&Approved=1&MsgID=0043&TransAmount={request["TransAmount"]}&TransCurrency=352&Receipt={ReceiptText}&",
                "0400" => $"MsgType=0410&Approved=1&MsgID={request["MsgID"]}&TransAmount={request["TransAmount"]}&TransCurrency=352&",
                _ => request["MsgCode"] == "700"
                    ? "MsgType=0810&MsgCode=700&Approved=1&"
                    : "MsgType=0810&MsgCode=203&Receipt=ENDURGREIÐSLA\nFÆRSLA: 0043 HEIMILD: 123456\n250.75 ISK\n&"
            };
        }

        [Fact]
        public async Task PurchaseRefundVoidAndLastTransactionOverLoopback()
        {
            var (service, eft, requests) = await ConnectAsync(Answer);
            var amount = new AmountBreakdown { TotalAmount = 150.00m, CurrencyCode = CurrencyCode.ISK };

            var purchase = await eft.PurchaseAsync(new PurchaseRequest { AmountBreakdown = amount, TransactionId = "R1" });
            Assert.Equal(AuthorizationStatus.Approved, purchase.AuthorizationStatus);
            Assert.Equal(TransactionType.Purchase, purchase.TransactionType);
            Assert.Equal(("R1", "0042"), (purchase.Ids.TransactionId, purchase.Ids.EFTTransactionId));
            Assert.Equal((150m, CurrencyCode.ISK), (purchase.AmountBreakdown.TotalAmount, purchase.AmountBreakdown.CurrencyCode));
            Assert.Equal("Upphæð 150 ISK", purchase.MerchantReceipt.Lines[1].Line);
            Assert.Equal("Viðskiptavinur", purchase.CustomerReceipt.Lines[1].Line);
            Assert.StartsWith("MsgType=0100&Status=0&TransAmount=15000&", requests[0]);
            Assert.StartsWith("MsgType=0800&MsgCode=700&", requests[1]);

            var refund = await eft.RefundAsync(new RefundRequest { AmountBreakdown = amount, TransactionId = "R2" });
            Assert.Equal((AuthorizationStatus.Approved, TransactionType.Refund), (refund.AuthorizationStatus, refund.TransactionType));

            var voided = await eft.VoidAsync(new VoidRequest { AmountBreakdown = amount, TransactionId = "R3", OriginalIds = purchase.Ids });
            Assert.Equal((AuthorizationStatus.Approved, TransactionType.Void, "0042"), (voided.AuthorizationStatus, voided.TransactionType, voided.Ids.EFTTransactionId));

            var last = await eft.GetLastTransactionAsync();
            Assert.Equal((TransactionType.Refund, "0043", 250.75m), (last.TransactionType, last.Ids.EFTTransactionId, last.AmountBreakdown.TotalAmount));
            await service.UnpairDeviceAsync();
        }

        [Fact]
        public async Task DeclinesAndRefusalsReachTheCaller()
        {
            bool approve = false;
            var (service, eft, requests) = await ConnectAsync(r => r["MsgType"] == "0100"
                ? (approve ? "MsgType=0110&Approved=0&MsgID=0044&ResponseText=Hafnað&" : "MsgType=0190&ResponseCode=Card blocked&")
                : Answer(r));
            var request = new PurchaseRequest { AmountBreakdown = new AmountBreakdown { TotalAmount = 150m, CurrencyCode = CurrencyCode.ISK } };

            // An error reply raises PaymentFailed with the terminal's text.
            var failed = await Assert.ThrowsAsync<EFTException>(() => eft.PurchaseAsync(request));
            Assert.Equal((EFTException.EFTErrorCode.PaymentFailed, "Card blocked"), (failed.ErrorCode, failed.Message));

            // A declined reply comes back declined and is not confirmed.
            approve = true;
            var declined = await eft.PurchaseAsync(request);
            Assert.Equal((AuthorizationStatus.Declined, "Hafnað"), (declined.AuthorizationStatus, declined.EftMessage));
            Assert.Equal(2, requests.Count);

            // The terminal takes whole amounts only: 150.50 is refused before anything is sent.
            request.AmountBreakdown.TotalAmount = 150.50m;
            var invalid = await Assert.ThrowsAsync<EFTException>(() => eft.PurchaseAsync(request));
            Assert.Equal(EFTException.EFTErrorCode.PaymentInvalidRequest, invalid.ErrorCode);
            Assert.Equal(2, requests.Count);
            await service.UnpairDeviceAsync();
        }
    }
}
