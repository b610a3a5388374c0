/*
 * Reads and writes system settings as id and value strings through the ISystemSettingsRepository
 * given at construction.
 */
namespace MelriVik.Omni.Domain.Services.Pos.SystemSettings
{
    public class SystemSettingsService
    {
        private ISystemSettingsRepository iRepository;

        public SystemSettingsService(ISystemSettingsRepository iRepository)
        {
            this.iRepository = iRepository;
        }

        public void Save(string id, string value)
        {
            iRepository.Save(id, value);
        }

        public string GetSystemSettingValueById(string id)
        {
            return iRepository.GetSystemSettingValueById(id);
        }

        /// <summary>
        /// A shortcut that reads the setting stored under the id "BarcodePrefix" and returns
        /// whatever the repository gives for it.
        /// </summary>
        public string GetAutomaticTransactionSuspensionBarcodePrefix()
        {
            return GetSystemSettingValueById("BarcodePrefix");
        }
    }
}
