using MelveDex.Domain;
using MelveDex.Domain.ExternalAccessoryManagement;

namespace MelveDex.Plugin.Pax.Hardware;

static class Settings
{
    /// <summary>
    /// Adds the setting to the passed-in service and returns that same instance so calls can be
    /// chained.
    /// </summary>
    internal static ISettingsService CreateSettings(
        ISettingsService settingsService)
    {
        /* other's titles and descriptions should only be viewable in english, the texts themselves can vary in other languages  */

        settingsService.AddSetting(
            new Setting()
            {
                Key = SettingType.SampleDescription,
                Description = "Plugin Description",
                Value = "[DESCRIPTION OF PLUGIN]",
                Type = DataType.String,
                VerifyValue = (value) =>
                {
                    // Rejects every value, which together with IsReadOnly keeps the shown
                    // description fixed.
                    return false;
                },
                Required =  true,
                SensitiveData = false,
                IsReadOnly = true
            });

        return settingsService;
    }
}
