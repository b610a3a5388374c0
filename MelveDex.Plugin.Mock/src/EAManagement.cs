/*
 * Simulates a payment accessory without any device, and every async method finishes synchronously.
 * The constructor registers one description setting under a name built from the plugin name and
 * id. InitAsync and TerminateAsync switch the status between Connected and Disconnected through
 * SetConnectionStatus, which raises ConnectionStatusChanged only when the value really changes.
 * GetEFT creates a single EFT on first use and passes it this object's logger.
 */
using MelveDex.Core;
using MelveDex.Domain;
using MelveDex.Domain.EFT;
using MelveDex.Domain.ExternalAccessoryManagement;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MelveDex.Plugin.Mock
{
    /// <summary>
    /// A simulated terminal for demos and tests: it needs no device and answers every payment
    /// itself (see EFT).
    /// </summary>
    public class EAManagement : IEAManagement
    {
        private readonly ISettingsService settingsService;
        /// <summary>
        /// The EFT receives this same Logger instance, so a log service set through SetLogService
        /// also applies to the EFT's logging.
        /// </summary>
        private readonly Logger logger = new Logger();
        /// <summary>
        /// Starting as Disconnected means the first InitAsync counts as a change and raises the
        /// event.
        /// </summary>
        private ConnectionStatus connectionStatus = ConnectionStatus.Disconnected;
        private EFT eft;

        public event ConnectionStatusChanged ConnectionStatusChanged;

        public EAManagement(string id) : this("MelveDex.Plugin.Mock", id)
        {
        }

        /// <summary>
        /// The stand-ins of other plugins build on this one under their own name.
        /// </summary>
        protected EAManagement(string pluginName, string id)
        {
            // With the public constructor and id "1", the settings name is
            // "MelveDex.Plugin.Mock-1".
            settingsService = new SettingsService(pluginName + "-" + id);
            settingsService.AddSetting(new Setting(SettingType.Description, "Plugin Description", "Simulated terminal: approves every valid request and returns its receipts.", DataType.String, value => false, true, false, false));
        }

        public Task InitAsync()
        {
            logger.Log(LoggingLevel.Debug, "InitAsync()");
            SetConnectionStatus(ConnectionStatus.Connected);
            return Task.CompletedTask;
        }

        public Task TerminateAsync()
        {
            logger.Log(LoggingLevel.Debug, "TerminateAsync()");
            SetConnectionStatus(ConnectionStatus.Disconnected);
            return Task.CompletedTask;
        }

        public Task<ConnectionStatus> GetConnectionStatusAsync()
        {
            return Task.FromResult(connectionStatus);
        }

        public ISettingsService GetSettingsService()
        {
            return settingsService;
        }

        public void SetLogService(ILogService logService)
        {
            logger.SetLogService(logService);
        }

        public Task<List<InterfaceTypes>> GetPluginFeaturesAsync()
        {
            return InterfaceService.GetTypesAsync(this);
        }

        /// <summary>
        /// One EFT per plugin, so the last transaction is kept between calls.
        /// </summary>
        public IEFT GetEFT()
        {
            // The first call creates the EFT and later calls return the same one, so its counter
            // and last transaction carry over.
            return eft ??= new EFT(logger);
        }

        private void SetConnectionStatus(ConnectionStatus status)
        {
            if (connectionStatus != status)
            {
                connectionStatus = status;
                // The handler runs synchronously on the caller's thread, and the null check lets
                // this run with no subscribers.
                ConnectionStatusChanged?.Invoke(status);
            }
        }
    }
}
