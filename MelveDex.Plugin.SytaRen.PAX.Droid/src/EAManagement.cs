/*
 * Serves as the plugin's entry object. It registers read-only settings, holds the logger and the
 * Neptune connection, and hands out barcode, printer and EFT services. InitAsync has to run before
 * GetBarcodeReaderService, because InitAsync creates npConnection and initializes its channel.
 * Until then npConnection is null. InitAsync resets the status to Unknown, and
 * GetConnectionStatusAsync then reports Online, raising ConnectionStatusChanged only when the
 * stored value changes.
 */
namespace MelveDex.Plugin.SytaRen.PAX.Droid
{
    using MelveDex.Domain;
    using MelveDex.Domain.EFT;
    using MelveDex.Domain.ExternalAccessoryManagement;
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public class EAManagement : IEAManagement, IBarcodeReader, IPrinter
    {
        internal Plugin.SytaRen.PAX.Droid.PAX.NeptuneConnectionDal npConnection;
        private readonly ISettingsService settingsService;
        private ConnectionStatus connectionStatus;

        private PluginLogger _pluginLogger;

        /// <summary>
        /// Creates a logger on first access when the field is null. The methods below read
        /// _pluginLogger directly, so only callers of this property get that fallback.
        /// </summary>
        internal PluginLogger PluginLogger
        {
            get
            {
                if (_pluginLogger == null)
                {
                    _pluginLogger = new PluginLogger();
                }

                return _pluginLogger;
            }
        }

        /// <summary>
        /// Every construction registers both settings on the supplied settings service.
        /// </summary>
        internal EAManagement(ISettingsService settingsService, PluginLogger pluginLogger)
        {
            this.settingsService = settingsService;
            _pluginLogger = pluginLogger;
            this.settingsService.AddSetting(new Setting(SettingType.Description, "Plugin Description", "SytaRen is an App2App communication with no settings needed", DataType.String, value => false, readOnly: true, production: false, hiddenFromVS: false));
            this.settingsService.AddSetting(new Setting(SettingType.Date, "Release date", new DateTime(2018, 11, 8), DataType.Date, value => Core.SettingsService.ValidateDate(value), readOnly: true, production: false, hiddenFromVS: true));
        }

        /// <summary>
        /// Names the settings service by appending the id to a fixed prefix, so an id of "A" gives
        /// "MelveDex.Plugin.SytaRen.Droid-A".
        /// </summary>
        public EAManagement(string id) : this(new Core.SettingsService($"MelveDex.Plugin.SytaRen.Droid-{id}"), new PluginLogger()) { }

        public event ConnectionStatusChanged ConnectionStatusChanged;

        /// <summary>
        /// This method only logs, and the awaited task does nothing. Because it is async void,
        /// callers cannot await it.
        /// </summary>
        public async void EnteringBackgroundAsync()
        {
            this._pluginLogger.Log(LoggingLevel.Debug, "EnteringBackgroundAsync()");
            await Task.Run(() =>
            {
                return;
            });
        }
        public async void EnteringForegroundAsync()
        {
            this._pluginLogger.Log(LoggingLevel.Debug, "EnteringForegroundAsync()");
            await Task.Run(() =>
            {
                return;
            });
        }

        public ISettingsService GetSettingsService()
        {
            this._pluginLogger.Log(LoggingLevel.Debug, "GetSettings()");
            return this.settingsService;
        }

        public void SetLogService(ILogService logService)
        {
            _pluginLogger.SetLogService(logService);
        }

        public async Task InitAsync()
        {
            this._pluginLogger.Log(LoggingLevel.Debug, "InitAsync()");

            // The status is reset before the check below so that GetConnectionStatusAsync sees a
            // change from Unknown to Online and raises ConnectionStatusChanged.
            this.connectionStatus = ConnectionStatus.Unknown;
            // A repeated InitAsync reuses the existing connection but still calls
            // InitializeChannel again.
            if (npConnection is null)
            {
                npConnection = new Plugin.SytaRen.PAX.Droid.PAX.NeptuneConnectionDal(_pluginLogger);
            }
            await npConnection.InitializeChannel();
            await this.GetConnectionStatusAsync();
        }

        public async Task TerminateAsync()
        {
            this._pluginLogger.Log(LoggingLevel.Debug, "TerminateAsync()");
            // Logs only, since no connection is closed here.
            await Task.Run(() =>
            {
                this._pluginLogger.Log(LoggingLevel.Verbose, $"PAX does not need to terminate a connection");
                return;
            });
        }

        public async Task<ConnectionStatus> GetConnectionStatusAsync()
        {
            this._pluginLogger.Log(LoggingLevel.Debug, "GetConnectionStatusAsync()");
            try
            {
                // The status is fixed at Online, and no device is queried.
                ConnectionStatus status = ConnectionStatus.Online;
                this._pluginLogger.Log(LoggingLevel.Verbose, $"Connection status: " + status.ToString());
                // The update runs on a thread-pool thread, so ConnectionStatusChanged handlers run
                // there rather than on the caller's thread.
                await Task.Run(() =>
                {
                    this.UpdateConnectionStatusAndNotifyIfChanged(status);
                    return;
                });
                // Returns the stored field, which is Online after the update above.
                return this.connectionStatus;
            }
            catch (Exception de)
            {
                // An EngineException is rethrown unchanged. Any other exception is wrapped in an
                // EAException with the EASubsystem code and kept as its inner exception.
                if (de is EngineException)
                    throw;
                throw new EAException(EAException.EAErrorCode.EASubsystem, de.Message, de);
            }
        }

        private void OnConnectionStatusChanged(ConnectionStatus status)
        {
            ConnectionStatusChanged?.Invoke(status);

        }

        private void UpdateConnectionStatusAndNotifyIfChanged(ConnectionStatus status)
        {
            // Comparing against the stored value keeps repeated calls from raising the event
            // again. After InitAsync sets Unknown, the first Online update fires once and later
            // ones do not.
            if (this.connectionStatus != status)
            {
                this.connectionStatus = status;
                OnConnectionStatusChanged(status);
                _pluginLogger.Log(LoggingLevel.Verbose, $"Connection status updated to: " + status.ToString());
            }
        }

        public IBarcodeReaderService GetBarcodeReaderService()
        {
            this._pluginLogger.Log(LoggingLevel.Debug, "GetBarcodeReaderService()");
            // Each call creates a new BarcodeReader with its own scanner over the connection's
            // DAL. npConnection must already be set by InitAsync.
            return new BarcodeReader(this, this.npConnection.GetNeptuneDal());
        }

        public IEFT GetEFT()
        {
            this._pluginLogger.Log(LoggingLevel.Debug, "GetEFT()");
            return new EFT(_pluginLogger);
        }

        public IPrinterService GetPrinterService()
        {
            this._pluginLogger.Log(LoggingLevel.Debug, "GetPrinterService()");
            return new Printer(this);
        }

        public async Task<List<InterfaceTypes>> GetPluginFeaturesAsync()
        {
            this._pluginLogger.Log(LoggingLevel.Debug, "GetPluginFeaturesAsync()");
            // Leaves the feature list to Core.InterfaceService, which is given this instance.
            return await Core.InterfaceService.GetTypesAsync(this);
        }
    }
}
