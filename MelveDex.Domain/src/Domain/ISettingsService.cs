using MelveDex.Domain.ExternalAccessoryManagement;
using System.Collections.Generic;

namespace MelveDex.Domain
{
    /// <summary>
    /// A plugin's settings: the plugin registers them, the host lists and changes them.
    /// </summary>
    public interface ISettingsService
    {
        void AddSetting(Setting setting);
        List<Setting> GetSettings();
        void SetValue(SettingType key, object value);
        string GetValueString(SettingType key);
        bool GetValueBool(SettingType key);
    }
}
