/*
 * Describes one plugin setting: key, value, data type, optional check and flags. SettingsService
 * uses Type to store and restore the value, and checks IsReadOnly and VerifyValue before SetValue
 * accepts a change.
 */
using System;

namespace MelveDex.Domain.ExternalAccessoryManagement
{
    /// <summary>
    /// One plugin setting. Plugins build it positionally or by initializer; DefaultValue and Value
    /// name the same value.
    /// </summary>
    public class Setting
    {
        public SettingType Key { get; set; }
        public string Description { get; set; }
        public object Value { get; set; }
        public DataType Type { get; set; }
        /// <summary>
        /// Null lets SetValue accept any value; SettingsService.ValidateDate, ValidatePath and
        /// ValidateBool fit this signature.
        /// </summary>
        public Func<object, bool> VerifyValue { get; set; }
        public bool Required { get; set; }
        public bool SensitiveData { get; set; }
        public bool IsReadOnly { get; set; }
        public bool Production { get; set; }
        public bool HiddenFromVS { get; set; }

        public object DefaultValue
        {
            get { return Value; }
            set { Value = value; }
        }

        public Setting()
        {
        }

        /// <summary>
        /// Required and SensitiveData are not parameters here, so they stay false unless set
        /// afterwards.
        /// </summary>
        public Setting(SettingType key, string description, object value, DataType type, Func<object, bool> verify, bool readOnly, bool production, bool hiddenFromVS)
        {
            Key = key;
            Description = description;
            Value = value;
            Type = type;
            VerifyValue = verify;
            IsReadOnly = readOnly;
            Production = production;
            HiddenFromVS = hiddenFromVS;
        }
    }
}
