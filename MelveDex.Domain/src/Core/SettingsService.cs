using MelveDex.Domain;
using MelveDex.Domain.ExternalAccessoryManagement;
using Plugin.Settings;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MelveDex.Core
{
    /// <summary>
    /// Holds one plugin instance's settings, named after the plugin and its id. A value set is kept
    /// in the app's settings under that name, so it is there again when the plugin is next built.
    /// </summary>
    public class SettingsService : ISettingsService
    {
        private readonly List<Setting> settings = new List<Setting>();

        public string Name { get; }

        public SettingsService(string name)
        {
            Name = name;
        }

        /// <summary>
        /// A setting added again under the same key replaces the earlier one. A value kept from
        /// earlier replaces the default, read back as the setting's type (a flag, a number or text).
        /// </summary>
        public void AddSetting(Setting setting)
        {
            settings.RemoveAll(s => s.Key == setting.Key);
            settings.Add(setting);

            string name = StoreName(setting.Key);
            if (setting.Type == DataType.Boolean)
            {
                setting.Value = CrossSettings.Current.GetValueOrDefault(name, Convert.ToBoolean(setting.Value));
            }
            else if (setting.Type == DataType.Integer)
            {
                setting.Value = CrossSettings.Current.GetValueOrDefault(name, Convert.ToInt32(setting.Value));
            }
            else if (setting.Value is string text)
            {
                setting.Value = CrossSettings.Current.GetValueOrDefault(name, text);
            }
        }

        public List<Setting> GetSettings()
        {
            return settings.ToList();
        }

        /// <summary>
        /// Read-only settings, unknown keys and values the setting's check refuses are rejected;
        /// a check that throws passes its exception on. The value is kept as the setting's type.
        /// </summary>
        public void SetValue(SettingType key, object value)
        {
            Setting setting = settings.FirstOrDefault(s => s.Key == key);
            if (setting == null)
            {
                throw new EAException(EAException.EAErrorCode.ConfigCheckError, $"Setting {key} does not exist");
            }
            if (setting.IsReadOnly || (setting.VerifyValue != null && !setting.VerifyValue(value)))
            {
                throw new EAException(EAException.EAErrorCode.ConfigCheckError, $"Setting {key} can't be set to {value}");
            }
            string name = StoreName(key);
            if (setting.Type == DataType.Boolean)
            {
                CrossSettings.Current.AddOrUpdateValue(name, Convert.ToBoolean(value));
            }
            else if (setting.Type == DataType.Integer)
            {
                CrossSettings.Current.AddOrUpdateValue(name, Convert.ToInt32(value));
            }
            else
            {
                CrossSettings.Current.AddOrUpdateValue(name, value?.ToString());
            }
            setting.Value = value;
        }

        /// <summary>
        /// Null when the setting is not there.
        /// </summary>
        public string GetValueString(SettingType key)
        {
            return settings.FirstOrDefault(s => s.Key == key)?.Value?.ToString();
        }

        /// <summary>
        /// False when the setting is not there or its value is not a truth value.
        /// </summary>
        public bool GetValueBool(SettingType key)
        {
            bool.TryParse(GetValueString(key), out bool value);
            return value;
        }

        private string StoreName(SettingType key)
        {
            return Name + "-" + key;
        }

        public static bool ValidateDate(object value)
        {
            return value is DateTime || DateTime.TryParse(value?.ToString(), out _);
        }

        public static bool ValidatePath(object value)
        {
            return Uri.TryCreate(value?.ToString(), UriKind.Absolute, out _);
        }

        public static bool ValidateBool(object value)
        {
            return value is bool || bool.TryParse(value?.ToString(), out _);
        }
    }
}
