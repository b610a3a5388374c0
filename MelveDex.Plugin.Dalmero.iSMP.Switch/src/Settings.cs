/*
 * Registers the plugin's five settings on the given service and returns that same service. Each
 * Setting pairs a type, a label, a default value, a data type and a validator with three flags.
 * The validators reject input by throwing ArgumentException with a message, not by returning
 * false.
 */
using System;
using MelveDex.Core;
using MelveDex.Domain;
using MelveDex.Domain.ExternalAccessoryManagement;

namespace MelveDex.Plugin.Dalmero.iSMP.Switch
{
	internal static class Settings
	{
		internal static ISettingsService CreateSettings(ISettingsService settingsService)
		{
			// The validator attached to the description returns false for every value.
			settingsService.AddSetting(
				new Setting(
					SettingType.PluginDescription,
					"Plugin Description",
					"Dalmero terminal connects through Bluetooth (Android/iOS) on current device. Pair terminal before initiating communication.",
					DataType.String, value => false, true, false, true)
			);

			settingsService.AddSetting(
				new Setting(
					SettingType.ReleaseDate,
					"Release date",
					DateTime.MinValue,
					DataType.DateTime, SettingsService.ValidateDate, true, false, true)
			);

			settingsService.AddSetting(
				new Setting(
					SettingType.MerchantId,
					"Id of the Merchant",
					5103,
					DataType.Integer, ValidateMerchantId, true, false, false))
				;

			// The default of 40 passes ValidateReceiptLineWidth, which requires more than 10.
			settingsService.AddSetting(
				new Setting(
					SettingType.ReceiptLineWidth,
					"Number of characters in the receipt line",
					40,
					DataType.Integer, ValidateReceiptLineWidth, false, false, false)
				);

			settingsService.AddSetting(
				new Setting(
					SettingType.UserFieldOnReceipts,
					"User name displayed on receipt",
					"Mynt",
					DataType.String, ValidateUserFieldOnReceipt, false, false, false));

			return settingsService;
		}

		static bool ValidateUserFieldOnReceipt(object value)
		{
			value.ToString();
			return true;
		}

		/// <summary>
		/// The value's text is parsed, so both an int and a numeric string are accepted, while zero
		/// and negatives throw. A null value throws NullReferenceException at ToString.
		/// </summary>
		static bool ValidateMerchantId(object value)
		{
			int result;
			if (!int.TryParse(value.ToString(), out result))
			{
				throw new ArgumentException("Merchant ID has to be an integer value.");
			}

			if (result <= 0)
			{
				throw new ArgumentException("Merchant ID can't be a negative number.");
			}

			if (result > int.MaxValue)
			{
				throw new ArgumentException($"Merchant ID can't be bigger than {int.MaxValue}.");
			}

			return true;
		}

		/// <summary>
		/// Accepts 11 and above; 10, or text that is not an integer such as "40.5", throws.
		/// </summary>
		static bool ValidateReceiptLineWidth(object value)
		{
			int result;
			if (!int.TryParse(value.ToString(), out result))
			{
				throw new ArgumentException("Line width must be an interger value.");
			}

			if (result <= 10)
			{
				throw new ArgumentException("Line width must be larger than 10");
			}

			if (result > int.MaxValue)
			{
				throw new ArgumentException($"Line width can't be bigger than {int.MaxValue}.");
			}

			return true;
		}
	}
}
