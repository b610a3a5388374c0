/*
 * Registers four plugin settings on the given settings service and returns that same service. Two
 * are read-only descriptors and two are editable booleans. EFT reads one of the booleans,
 * AutomaticPrintingOnTerminal, before printing each receipt.
 */
using MelveDex.Core;
using MelveDex.Domain;
using MelveDex.Domain.ExternalAccessoryManagement;
using System;

namespace MelveDex.Plugin.Nets.SmartPOS
{
    internal static class Settings
    {
        internal static ISettingsService CreateSettings(ISettingsService settingsService)
        {
            // The read-only description accepts any value, because its VerifyValue always returns
            // true.
            settingsService.AddSetting(new MelveDex.Domain.ExternalAccessoryManagement.Setting
            {
                Key = SettingType.PluginDescription,
                Description = "Plugin Description",
                DefaultValue = $"The Nets SmartPOS plugin uses app to app communication",
                Type = DataType.String,
                VerifyValue = value => { return true; },
                Required = true,
                SensitiveData = false,
                IsReadOnly = true
            });

            settingsService.AddSetting(new MelveDex.Domain.ExternalAccessoryManagement.Setting
            {
                Key = SettingType.ReleaseDateOfCurrentPluginVersion,
                Description = "Release date",
                DefaultValue = new DateTime(2021, 6, 8),
                Type = DataType.Date,
                VerifyValue = SettingsService.ValidateDate,
                Required = true,
                SensitiveData = false,
                IsReadOnly = true
            });

            // Printing is on by default. EFT reads this setting on every processed response, so an
            // edit takes effect without recreating the plugin.
            settingsService.AddSetting(new MelveDex.Domain.ExternalAccessoryManagement.Setting
            {
                Key = SettingType.AutomaticPrintingOnTerminal,
                Description = "Automatically print receipts on terminal",
                DefaultValue = true,
                Type = DataType.Bool,
                VerifyValue = SettingsService.ValidateBool,
                Required = true,
                SensitiveData = false,
                IsReadOnly = false
            });

            // Editable and off by default, with values checked by SettingsService.ValidateBool.
            settingsService.AddSetting(new MelveDex.Domain.ExternalAccessoryManagement.Setting
            {
                Key = SettingType.RequireCardholderSignatureOnRefundReceipts,
                Description = "Require cardholder signature on refund receipts",
                DefaultValue = false,
                Type = DataType.Bool,
                VerifyValue = SettingsService.ValidateBool,
                Required = true,
                SensitiveData = false,
                IsReadOnly = false
            });

            return settingsService;
        }

        /// <summary>
        /// Parses the value's string form as an integer. It throws ArgumentException for a value
        /// that is not an integer and for a width of 10 or less, so "11" returns true while "10" or
        /// "abc" throws. Failures are signalled only by exceptions, so a normal return is always
        /// true.
        /// </summary>
        private static bool ValidateReceiptLineWidth(object value)
        {
            if (!int.TryParse(value.ToString(), out int width))
                throw new ArgumentException("Line width must be an integer value.");
            if (width <= 10)
                throw new ArgumentException("Line width must be larger than 10");
            if (width > int.MaxValue)
                throw new ArgumentException($"Line width can't be bigger than {int.MaxValue.ToString()}.");
            return true;
        }
    }
}
