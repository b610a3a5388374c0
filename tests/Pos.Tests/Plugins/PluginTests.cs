/*
 * Covers how the POS chooses and uses payment plugins. SettingsService selects a plugin by
 * ExternalAccessoryType, initialises it and reports its connection state. PluginFactory maps each
 * type, or its name, to a plugin class. The Mock plugin answers the EFT calls. The Dalmero
 * plugin's settings are listed and changed through the settings service. The service holds one
 * plugin at a time, and switching provider decides whether that instance is kept or dropped.
 */
using MelriVik.Omni.Domain.Services.Pos.Setting;
using MelveDex.Domain.EFT;
using MelveDex.Domain.ExternalAccessoryManagement;
using MelveDex.Factory.Droid;

namespace Pos.Tests.Plugins
{
    public class PluginTests
    {
        [Fact]
        public async Task SettingsServicePicksPluginInitialisesItAndReportsStatus()
        {
            // The Demo type yields the Mock plugin class.
            var service = new SettingsService(ExternalAccessoryType.Demo);
            var eam = service.GetEaManagement();
            Assert.IsType<MelveDex.Plugin.Mock.EAManagement>(eam);
            Assert.False(service.ConnectionInitialized);
            // Constructing the service chooses the plugin but does not connect it.
            Assert.Equal(ConnectionStatus.Disconnected, service.PedConnectionStatus);

            await service.InitConnection();
            Assert.True(service.ConnectionInitialized);
            Assert.Equal(ConnectionStatus.Connected, service.PedConnectionStatus);
            // The settings screen's connection test expects Success.
            Assert.Equal(ConnectionStatus.Success, await service.GetConnectionStatus());
            Assert.Contains(InterfaceTypes.EFT, await eam.GetPluginFeaturesAsync());
            // This plugin supplies no barcode scanner, so the getter returns null.
            Assert.Null(service.GetBarcodeScanner());

            // Choosing the same plugin keeps it; Unintegrated leaves the POS without one.
            service.SetPaymentServiceProvider(ExternalAccessoryType.Mock);
            // The instance made for Demo survives the switch to Mock.
            Assert.Same(eam, service.GetEaManagement());
            Assert.True(await service.UnpairDeviceAsync());
            // Unpairing succeeds and sets the status back to Disconnected.
            Assert.Equal(ConnectionStatus.Disconnected, service.PedConnectionStatus);
            service.SetPaymentServiceProvider(ExternalAccessoryType.Unintegrated);
            Assert.Null(service.GetEaManagement());
            // With no plugin, the provider settings are an empty list, not null.
            Assert.Empty(service.GetPaymentProviderSettings());
        }

        [Fact]
        public void FactoryGivesEachPluginByNameAndByType()
        {
            var factory = PluginFactory.GetPluginFactory();
            var expected = new Dictionary<ExternalAccessoryType, Type>
            {
                [ExternalAccessoryType.Mock] = typeof(MelveDex.Plugin.Mock.EAManagement),
                [ExternalAccessoryType.Verifone_Point] = typeof(MelveDex.Plugin.Verifone.Point.Standard.EAManagement),
                [ExternalAccessoryType.PayEx] = typeof(MelveDex.Plugin.PayEx.iSMP.Droid.EAManagement),
                [ExternalAccessoryType.Dalmero] = typeof(MelveDex.Plugin.Dalmero.iSMP.Droid.EAManagement),
                [ExternalAccessoryType.AdyenLocal] = typeof(MelveDex.Plugin.AdyenCom.Local.EAManagement),
                [ExternalAccessoryType.PlanetPayment] = typeof(MelveDex.Plugin.PlanetPayment.Standard.EAManagement),
                [ExternalAccessoryType.VerifoneGlobalDroid] = typeof(MelveDex.Plugin.Verifone.Global.Droid.EAManagement),
                [ExternalAccessoryType.Softpay] = typeof(MelveDex.Plugin.Softpay.Droid.EAManagement),
                [ExternalAccessoryType.SytaRen_PAX] = typeof(MelveDex.Plugin.SytaRen.PAX.Droid.EAManagement),
                [ExternalAccessoryType.AdyenCloud] = typeof(MelveDex.Plugin.AdyenCom.Cloud.EAManagement),
                [ExternalAccessoryType.NetsSmartPOS] = typeof(MelveDex.Plugin.Nets.SmartPOS.EAManagement),
                [ExternalAccessoryType.PAXHardware] = typeof(MelveDex.Plugin.Pax.Hardware.EAManagement),
            };
            // Each type is looked up twice, by enum value and by its ToString name, and both
            // lookups must give the same class.
            foreach (var (type, pluginType) in expected)
            {
                Assert.IsType(pluginType, factory.GetEAM(type, "t"));
                Assert.IsType(pluginType, factory.GetEAM(type.ToString(), "t"));
            }

            // An unknown name is refused; a number names its member; None has no plugin.
            Assert.Equal(EAException.EAErrorCode.Plugin_GeneralError, Assert.Throws<EAException>(() => factory.GetEAM("NoSuchPlugin", "t")).ErrorCode);
            // The string "53" resolves to the Dalmero plugin by numeric value, not by name.
            Assert.IsType<MelveDex.Plugin.Dalmero.iSMP.Droid.EAManagement>(factory.GetEAM("53", "t"));
            // None is a valid enum member, yet it is refused with the same general error code as
            // an unknown name.
            var ex = Assert.Throws<EAException>(() => factory.GetEAM(ExternalAccessoryType.None, "t"));
            Assert.Equal(EAException.EAErrorCode.Plugin_GeneralError, ex.ErrorCode);
        }

        [Fact]
        public async Task MockTerminalAnswersPurchaseRefundVoidAndLastTransaction()
        {
            var service = new SettingsService(ExternalAccessoryType.Mock);
            var eft = (IPED)service.GetEaManagement().GetEFT();
            // A fresh Mock plugin reports TransactionType.None for the last transaction, not null.
            Assert.Equal(TransactionType.None, (await eft.GetLastTransactionAsync()).TransactionType);

            var amount = new AmountBreakdown { TotalAmount = 150.00m, TaxAmount = 30m, CurrencyCode = CurrencyCode.ISK };
            var purchase = await eft.PurchaseAsync(new PurchaseRequest { AmountBreakdown = amount, TransactionId = "R1" });
            Assert.Equal(AuthorizationStatus.Approved, purchase.AuthorizationStatus);
            Assert.Equal(TransactionType.Purchase, purchase.TransactionType);
            Assert.Equal("R1", purchase.Ids.TransactionId);
            // The customer receipt shows the amount with two decimals, followed by the currency
            // code.
            Assert.Contains(purchase.CustomerReceipt.Lines, l => l.Line == "AMOUNT 150.00 ISK");
            Assert.Equal(ReceiptType.Merchant, purchase.MerchantReceipt.ReceiptType);

            var refund = await eft.RefundAsync(new RefundRequest { AmountBreakdown = amount, TransactionId = "R2" });
            Assert.Equal(TransactionType.Refund, refund.TransactionType);
            var voided = await eft.VoidAsync(new VoidRequest { AmountBreakdown = amount, TransactionId = "R3", OriginalIds = purchase.Ids });
            Assert.Equal(TransactionType.Void, voided.TransactionType);
            // The void gets its own EFTTransactionId and does not reuse the purchase's.
            Assert.NotEqual(purchase.Ids.EFTTransactionId, voided.Ids.EFTTransactionId);
            // GetLastTransactionAsync hands back the very response object of the last call, which
            // is checked by reference.
            Assert.Same(voided, await eft.GetLastTransactionAsync());

            // A zero amount or a void that names no transaction is refused.
            var zero = await Assert.ThrowsAsync<EFTArgumentException>(() => eft.PurchaseAsync(new PurchaseRequest { AmountBreakdown = new AmountBreakdown() }));
            // The exception names amountBreakdown as the refused parameter.
            Assert.Equal(ParamName.amountBreakdown, zero.ParamName);
            await Assert.ThrowsAsync<EFTArgumentException>(() => eft.VoidAsync(new VoidRequest { AmountBreakdown = amount }));
        }

        [Fact]
        public void PluginSettingsAreListedAndChanged()
        {
            var service = new SettingsService(ExternalAccessoryType.Dalmero);
            var settings = service.GetPaymentProviderSettings();
            // The check includes the order of the keys, from the plugin description to the listen
            // port.
            Assert.Equal(new[] { SettingType.PluginDescription, SettingType.ReleaseDate, SettingType.MerchantId, SettingType.ReceiptLineWidth, SettingType.UserFieldOnReceipts, SettingType.ListenPort }, settings.Select(s => s.Key));
            Assert.True(settings[0].IsReadOnly);
            // The line width, fourth in the list, is typed Integer.
            Assert.Equal(DataType.Integer, settings[3].Type);

            service.SetPaymentProviderSetting(SettingType.ReceiptLineWidth, "48");
            // The value set through SettingsService is read back, as the string 48, from the
            // plugin's own settings service.
            Assert.Equal("48", service.GetEaManagement().GetSettingsService().GetValueString(SettingType.ReceiptLineWidth));

            // The plugin's own check refuses a width of 10 or less; read-only and unknown
            // settings are refused by the settings service.
            Assert.Throws<ArgumentException>(() => service.SetPaymentProviderSetting(SettingType.ReceiptLineWidth, "5"));
            Assert.Equal(EAException.EAErrorCode.ConfigCheckError, Assert.Throws<EAException>(() => service.SetPaymentProviderSetting(SettingType.PluginDescription, "x")).ErrorCode);
            Assert.Equal(EAException.EAErrorCode.ConfigCheckError, Assert.Throws<EAException>(() => service.SetPaymentProviderSetting(SettingType.APIKey, "key")).ErrorCode);
            // APIKey is not among Dalmero's listed settings, so it is refused and stays unset.
            Assert.Null(service.GetEaManagement().GetSettingsService().GetValueString(SettingType.APIKey));
        }
    }
}
