using MelveDex.Core;
using MelveDex.Domain.EFT;
using MelveDex.Domain.ExternalAccessoryManagement;
using MelveDex.Plugin.Dalmero.iSMP.Switch;
using System.Threading.Tasks;

namespace MelveDex.Plugin.Dalmero.iSMP.Droid
{
    /// <summary>
    /// Dalmero iSMP terminal on Android: the terminal connects to this device over TCP, on the
    /// port the ListenPort setting gives.
    /// </summary>
    public class EAManagement : EAManagementSwitch
    {
        public EAManagement(string id) : base(new DAL(), Settings.CreateSettings(new SettingsService("MelveDex.Plugin.Dalmero.iSMP.Droid-" + id)))
        {
            settingsService.AddSetting(new Setting(SettingType.ListenPort, "TCP port the terminal connects to", 9599, DataType.Integer, ValidatePort, false, false, false));
        }

        public override IEFT GetEFT()
        {
            return new EFT(this);
        }

        /// <summary>
        /// The terminal link carries no scanner.
        /// </summary>
        public override IBarcodeReaderService GetBarcodeReaderService()
        {
            return null;
        }

        /// <summary>
        /// Listens on the set port; once listening, the link counts as connected.
        /// </summary>
        public override async Task InitAsync()
        {
            ((DAL)dal).ListenPort = int.Parse(settingsService.GetValueString(SettingType.ListenPort));
            await base.InitAsync();
            connectionStatus = ConnectionStatus.Connected;
            OnConnectionStatusChanged(connectionStatus);
        }

        public override async Task TerminateAsync()
        {
            await base.TerminateAsync();
            connectionStatus = ConnectionStatus.Disconnected;
            OnConnectionStatusChanged(connectionStatus);
        }

        private static bool ValidatePort(object value)
        {
            return int.TryParse(value?.ToString(), out int port) && port > 0 && port <= 65535;
        }
    }
}
