/*
 * Tracks the connection state that an Adyen plugin reports to the host. InitAsync hands the
 * settings to the data layer and marks the link Connected, or ConnectionError if that throws.
 * TerminateAsync marks it Disconnected. Every status change goes through UpdateConnectionStatus,
 * which raises ConnectionStatusChanged only when the value really changes. Subclasses supply the
 * EFT object and reach the data layer through Dal and the terminal id through POIID.
 */
using MelveDex.Core;
using MelveDex.Domain;
using MelveDex.Domain.EFT;
using MelveDex.Domain.ExternalAccessoryManagement;
using MelveDex.Plugin.AdyenCom.Switch.COM;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MelveDex.Plugin.AdyenCom.Switch
{
    /// <summary>
    /// Base of the Adyen plugins: keeps the data layer, the settings and the logger. The terminal the
    /// requests go to is a setting of its own, shared by every Adyen plugin.
    /// </summary>
    public abstract class EAManagementSwitch : IEAManagement
    {
        private readonly ISettingsService settingsService;
        private readonly PluginLogger pluginLogger;
        /// <summary>
        /// Starts as Disconnected. Only UpdateConnectionStatus writes it, so
        /// GetConnectionStatusAsync returns whatever InitAsync or TerminateAsync last set.
        /// </summary>
        private ConnectionStatus connectionStatus = ConnectionStatus.Disconnected;

        public event ConnectionStatusChanged ConnectionStatusChanged;

        protected EAManagementSwitch(IDAL dal, ISettingsService settingsService, PluginLogger pluginLogger)
        {
            Dal = dal;
            this.settingsService = settingsService;
            this.pluginLogger = pluginLogger;
            // The setting is registered with an empty default and a validator that accepts every
            // value, so an empty POIID is never rejected at this point.
            settingsService.AddSetting(new Setting(SettingType.POIID, "Terminal POIID ([model]-[serial number])", string.Empty, DataType.String, value => true, false, false, false));
        }

        internal IDAL Dal { get; }

        /// <summary>
        /// Read through the settings service on each access instead of being kept in a field.
        /// </summary>
        internal string POIID => settingsService.GetValueString(SettingType.POIID);

        public abstract IEFT GetEFT();

        /// <summary>
        /// Builds the connection from the settings, so a missing setting fails here with the data
        /// layer's error and the status becomes ConnectionError.
        /// </summary>
        public Task InitAsync()
        {
            Log(LoggingLevel.Debug, "InitAsync()");
            try
            {
                Dal.InitializeConnection(settingsService);
            }
            catch (Exception)
            {
                UpdateConnectionStatus(ConnectionStatus.ConnectionError);
                // The bare throw passes the data layer's exception on unchanged after the status
                // has already become ConnectionError.
                throw;
            }
            UpdateConnectionStatus(ConnectionStatus.Connected);
            return Task.CompletedTask;
        }

        public Task TerminateAsync()
        {
            Log(LoggingLevel.Debug, "TerminateAsync()");
            UpdateConnectionStatus(ConnectionStatus.Disconnected);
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
            pluginLogger.SetLogService(logService);
        }

        public Task<List<InterfaceTypes>> GetPluginFeaturesAsync()
        {
            return InterfaceService.GetTypesAsync(this);
        }

        public void Log(LoggingLevel loggingLevel, string message)
        {
            pluginLogger.Log(loggingLevel, message);
        }

        private void UpdateConnectionStatus(ConnectionStatus status)
        {
            // Example: with Connected already set, a second Connected raises nothing. Going from
            // Disconnected to Connected updates the field and raises the event once.
            if (connectionStatus != status)
            {
                connectionStatus = status;
                ConnectionStatusChanged?.Invoke(status);
            }
        }
    }
}
