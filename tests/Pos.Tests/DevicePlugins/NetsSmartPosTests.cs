/*
 * Checks the Nets SmartPOS plugin, which works through Android intents in three steps. Each
 * initiation call or GetLastTransaction yields an intent. NetsPaymentApp.Answer turns that intent
 * into a reply intent and a result code. ProcessResponse on the same plugin then turns the reply
 * into a TransactionResponse. The purchase, refund, void, last-transaction query and decline run
 * in that order, so the last-transaction check depends on the void just before it.
 */
using Android.App;
using Android.Content;
using MelveDex.Domain.EFT;
using MelveDex.Domain.ExternalAccessoryManagement;
using MelveDex.Plugin.Nets.SmartPOS;
using Nets.PaymentApp;

namespace Pos.Tests.DevicePlugins
{
    public class NetsSmartPosTests
    {
        /// <summary>
        /// The initiation calls return the intent as object, hence the cast. The out result code
        /// goes to ProcessResponse as an int, together with the application context.
        /// </summary>
        static TransactionResponse Pay(IPIS eft, object intent)
        {
            var reply = NetsPaymentApp.Answer((Intent)intent, out Result resultCode);
            return eft.ProcessResponse(new AndroidResponse { Intent = reply, Context = Application.Context, ResultCode = (int)resultCode });
        }

        /// <summary>
        /// Every amount carries a fixed tax of 2, which the purchase check expects to come back
        /// unchanged.
        /// </summary>
        static AmountBreakdown Amount(decimal total) => new AmountBreakdown { TotalAmount = total, TaxAmount = 2m, CurrencyCode = CurrencyCode.EUR };

        [Fact]
        public async Task Purchase_refund_void_and_last_transaction_come_back_from_the_Nets_payment_app()
        {
            var eam = new EAManagement("pay");
            // The refund slips carry a signature line when the setting asks for one.
            eam.GetSettingsService().SetValue(SettingType.RequireCardholderSignatureOnRefundReceipts, true);
            await eam.InitAsync();
            var eft = (IPIS)eam.GetEFT();

            var sale = Pay(eft, eft.GetPurchaseInitiationService(new PurchaseRequest { AmountBreakdown = Amount(12.34m), TransactionId = "N1" }, "com.pos", "posapp"));
            Assert.Equal((TransactionType.Purchase, AuthorizationStatus.Approved, ResultCode.Success), (sale.TransactionType, sale.AuthorizationStatus, sale.ResultCode));
            Assert.Equal((12.34m, 2m, CurrencyCode.EUR, "N1"), (sale.AmountBreakdown.TotalAmount, sale.AmountBreakdown.TaxAmount, sale.AmountBreakdown.CurrencyCode, sale.Ids.TransactionId));
            // Only the last four digits of the card number remain readable in the response.
            Assert.Equal("************0002", sale.CardDetails.CardNumber);
            Assert.Contains(sale.CustomerReceipt.Lines, l => l.Line == "AMOUNT EUR 12.34");

            var refund = Pay(eft, eft.GetRefundInitiationService(new RefundRequest { AmountBreakdown = Amount(5m), TransactionId = "N2" }, "com.pos", "posapp"));
            Assert.Equal((TransactionType.Refund, AuthorizationStatus.Approved), (refund.TransactionType, refund.AuthorizationStatus));
            Assert.Contains(refund.MerchantReceipt.Lines, l => l.Line.StartsWith("SIGNATURE"));

            // A void goes to the terminal as a refund of the whole amount.
            var voided = Pay(eft, eft.GetVoidInitiationService(new VoidRequest { AmountBreakdown = Amount(12.34m), TransactionId = "N1" }, "com.pos", "posapp"));
            // The response reports Refund, not Void, and carries the full 12.34 of the original
            // sale.
            Assert.Equal((TransactionType.Refund, AuthorizationStatus.Approved, 12.34m), (voided.TransactionType, voided.AuthorizationStatus, voided.AmountBreakdown.TotalAmount));

            var last = Pay(eft, eft.GetLastTransaction("com.pos", "posapp"));
            // The last transaction is that void, seen as a refund under the sale's id N1 and not
            // under the refund's N2.
            Assert.Equal(("N1", TransactionType.Refund), (last.Ids.TransactionId, last.TransactionType));
            // The repeated last transaction's customer receipt is marked as a copy.
            Assert.Contains(last.CustomerReceipt.Lines, l => l.Line == "COPY");

            var declined = Pay(eft, eft.GetPurchaseInitiationService(new PurchaseRequest { AmountBreakdown = Amount(1.23m), TransactionId = "N3" }, "com.pos", "posapp"));
            // A decline does not throw here, unlike in the Adyen plugin. ProcessResponse returns a
            // Declined status with the issuer's text in EftMessage.
            Assert.Equal((AuthorizationStatus.Declined, "Declined by issuer"), (declined.AuthorizationStatus, declined.EftMessage));
        }
    }
}
