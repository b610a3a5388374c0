/*
 * Registers the cloud plugin's setting definitions on the given settings service and returns that
 * same service. Each definition has a key, a label, a default value, a data type, a validator and
 * three boolean flags. The keys are the ones DAL.UpdateClientConfig reads to build its client. The
 * API key and merchant account validators reject empty values by throwing an EAException rather
 * than by returning false.
 */
using MelveDex.Core;
using MelveDex.Domain;
using MelveDex.Domain.ExternalAccessoryManagement;
using System;

namespace MelveDex.Plugin.AdyenCom.Cloud
{
    static class Settings
    {
        internal static ISettingsService CreateSettings(ISettingsService settingsService)
        {
            settingsService.AddSetting(new Setting(SettingType.Description, "Plugin Description", "Adyen Cloud connects with the Adyen server, you can find connection information on the Adyen portal."
                , DataType.String, (value) => { return false; }, true, false, true));
            settingsService.AddSetting(new Setting(SettingType.ReleaseDate, "Release date", new DateTime(2018, 11, 19), DataType.Date, SettingsService.ValidateDate, true, false, true));
            settingsService.AddSetting(new Setting(SettingType.CloudModificationEndpoint, "Modification endpoint", "https://pal-test.adyen.com", DataType.String, SettingsService.ValidatePath, true, false, false));
            // Accepts any value; an empty prefix is rejected only in DAL, and only when the
            // endpoint selects the live environment.
            settingsService.AddSetting(new Setting(SettingType.EnvironmentPrefix, "Live endpoint URL prefix (Only used when environment is LIVE)", "1234567890-ExampleMerchant", DataType.String, (value) => { return true; }, true, false, false));
            settingsService.AddSetting(new Setting(SettingType.TerminalAPIEndpoint, "Terminal API endpoint", "https://terminal-api-test.adyen.com/sync", DataType.String, SettingsService.ValidatePath, false, false, false));
            settingsService.AddSetting(new Setting(SettingType.APIKey, "API Key for cloud connection", "Insert API Key here", DataType.String, ValidateAPIKey, false, true, false));
            // Defaults to an empty string, so ValidateMerchant rejects this default until a
            // merchant account is entered.
            settingsService.AddSetting(new Setting(SettingType.MerchantAccount, "Merchant account", string.Empty, DataType.String, ValidateMerchant, false, true, false));

            return settingsService;

        }
        /// <summary>
        /// An empty value throws a config-check error; any other value passes, so this never
        /// returns false.
        /// </summary>
        private static bool ValidateAPIKey(object value)
        {
            if (value.ToString().Length == 0)
            {
                throw new EAException(EAException.EAErrorCode.ConfigCheckError, "API Key must be set.");
            }
            return true;
        }

        private static bool ValidateMerchant(object value)
        {
            if (value.ToString().Length == 0)
            {
                throw new EAException(EAException.EAErrorCode.ConfigCheckError, "Value ID must be set.");
            }
            return true;
        }
    }
}
