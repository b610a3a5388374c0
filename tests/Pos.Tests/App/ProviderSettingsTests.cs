using MelriVik.Omni.Domain.Services.Pos.Setting;
using MelveDex.Domain.ExternalAccessoryManagement;
using MelveDex.Factory.Droid;

namespace Pos.Tests.App
{
    /// <summary>
    /// A payment provider that can't connect, and the provider settings kept on the device.
    /// </summary>
    public partial class AppTests
    {
        [Fact]
        public void ProviderWithoutMerchantAccountIsNotConnectedAndTheAccountTypedInOutlivesARestart()
        {
            Start();
            Login("102", "2345");

            // Adyen Cloud without a merchant account: the test and the sale screen say it is not connected.
            Assert.Contains("dialog: The connection failed.", Do("tap-row left_drawer 7", "tap-row pedSpinner 2", "tap externalSettingsTestConnection"));
            string screen = Until(x => !x.Contains("dialog:"), "button positive", "tap-row left_drawer 1");
            Assert.StartsWith("== RetailPosActivity", screen);
            Assert.Contains("ped_banner TextView \"Payment terminal not connected\"", screen);

            // Back from the sale screen, the settings show the provider's fields again.
            Do("back", "type eftSettingString:7 TestMerchantPOS");
            Restart();
            Login("102", "2345");
            screen = Do("tap-row left_drawer 7", "tap externalSettingsTestConnection");
            Assert.Contains("eftSettingString TextInputEditText \"TestMerchantPOS\"", screen);
            Assert.Contains("dialog: The connection works.", screen);
        }

        [Fact]
        public void ProviderFlagsAndNumbersComeBackAsTheirTypes()
        {
            new SettingsService(ExternalAccessoryType.NetsSmartPOS).SetPaymentProviderSetting(SettingType.RequireCardholderSignatureOnRefundReceipts, true);
            new SettingsService(ExternalAccessoryType.Dalmero).SetPaymentProviderSetting(SettingType.ListenPort, "9600");

            // The settings screen casts a flag's value to bool.
            Assert.Equal(true, new SettingsService(ExternalAccessoryType.NetsSmartPOS).GetPaymentProviderSettings().Single(s => s.Key == SettingType.RequireCardholderSignatureOnRefundReceipts).Value);
            Assert.Equal(9600, new SettingsService(ExternalAccessoryType.Dalmero).GetPaymentProviderSettings().Single(s => s.Key == SettingType.ListenPort).Value);
        }
    }
}
