/*
 * Saves and reads system setting values as strings, keyed by setting id.
 */
namespace MelriVik.Omni.Domain.Services.Pos.SystemSettings
{
    public interface ISystemSettingsRepository
    {
        void Save(string id, string value);
        string GetSystemSettingValueById(string id);
    }
}
