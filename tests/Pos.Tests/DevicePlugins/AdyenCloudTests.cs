/*
 * Drives the Adyen cloud plugin through one sequence on a fresh settings directory. InitAsync must
 * fail until a merchant account and POI ID are stored through the settings service. After that, a
 * purchase, a void of that purchase, a refund, a last-transaction query and a declined purchase
 * run through the awaitable IPED interface. Each response is checked for type, status, ids, masked
 * card number or receipt lines.
 */
using MelveDex.Domain.EFT;
using MelveDex.Domain.ExternalAccessoryManagement;
using MelveDex.Plugin.AdyenCom.Cloud;

namespace Pos.Tests.DevicePlugins
{
    public class AdyenCloudTests
    {
        /// <summary>
        /// Only the total and the currency are set; every request in this test is built from it.
        /// </summary>
        static AmountBreakdown Amount(decimal total) => new AmountBreakdown { TotalAmount = total, CurrencyCode = CurrencyCode.EUR };

        [Fact]
        public async Task Purchase_void_refund_and_last_transaction_through_the_Adyen_terminal_API()
        {
            // The plugin keeps its settings on the device: a fresh one has no merchant account.
            AndroidHost.Device.DataDirectory = Directory.CreateTempSubdirectory("adyen").FullName;
            var eam = new EAManagement("cloud");
            var settings = eam.GetSettingsService();
            // InitAsync is passed as a method group, so ThrowsAsync calls it and expects an
            // EAException.
            var missing = await Assert.ThrowsAsync<EAException>(eam.InitAsync);
            Assert.Equal("Merchant ID is missing, cannot establish connection", missing.Message);

            settings.SetValue(SettingType.MerchantAccount, "TestMerchantPOS");
            settings.SetValue(SettingType.POIID, "V400m-324688179");
            // InitAsync runs again on the same instance after the values are stored, so the
            // settings are read at init time and not when the plugin is constructed.
            await eam.InitAsync();
            Assert.Equal(ConnectionStatus.Connected, await eam.GetConnectionStatusAsync());
            var eft = (IPED)eam.GetEFT();

            var sale = await eft.PurchaseAsync(new PurchaseRequest { AmountBreakdown = Amount(12.34m), TransactionId = "A1" });
            Assert.Equal((TransactionType.Purchase, AuthorizationStatus.Approved, "A1", "541333 **** 9999"), (sale.TransactionType, sale.AuthorizationStatus, sale.Ids.TransactionId, sale.CardDetails.CardNumber));
            Assert.Equal(new[] { "MERCHANT COPY", "SALE", "EUR 12.34", "APPROVED" }, sale.MerchantReceipt.Lines.Select(l => l.Line));

            // The void carries the sale's Ids as OriginalIds, which ties it to the purchase above.
            var voided = await eft.VoidAsync(new VoidRequest { AmountBreakdown = Amount(12.34m), TransactionId = "A1", OriginalIds = sale.Ids });
            Assert.Equal((TransactionType.Void, AuthorizationStatus.Approved), (voided.TransactionType, voided.AuthorizationStatus));

            var refund = await eft.RefundAsync(new RefundRequest { AmountBreakdown = Amount(5m), TransactionId = "A2" });
            var last = await eft.GetLastTransactionAsync();
            // The last transaction must be the refund just made. It is matched both by the POS id
            // A2 and by the EFTTransactionId the refund response carried.
            Assert.Equal((TransactionType.Refund, "A2", refund.Ids.EFTTransactionId), (last.TransactionType, last.Ids.TransactionId, last.Ids.EFTTransactionId));

            // Adyen refuses the card; the refusal reaches the caller as the plugin's error.
            var declined = await Assert.ThrowsAsync<EFTException>(() => eft.PurchaseAsync(new PurchaseRequest { AmountBreakdown = Amount(1.23m), TransactionId = "A3" }));
            // The refusal arrives as an EFTException coded EFT_FAILED_PAYMENT, not as a Declined
            // status, and the refusal text is its message.
            Assert.Equal((EFTException.EFTErrorCode.EFT_FAILED_PAYMENT, "Refusal: 214 Declined online"), (declined.ErrorCode, declined.Message));
        }
    }
}
