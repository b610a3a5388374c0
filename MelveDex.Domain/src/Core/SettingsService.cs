using MelveDex.Domain;
using MelveDex.Domain.ExternalAccessoryManagement;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MelveDex.Core
{
    /// <summary>
    /// Holds one plugin instance's settings, named after the plugin and its id.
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
        /// A setting added again under the same key replaces the earlier one.
        /// </summary>
        public void AddSetting(Setting setting)
        {
            settings.RemoveAll(s => s.Key == setting.Key);
            settings.Add(setting);
        }

        public List<Setting> GetSettings()
        {
            return settings.ToList();
        }

        /// <summary>
        /// Read-only settings, unknown keys and values the setting's check refuses are rejected;
        /// a check that throws passes its exception on.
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
