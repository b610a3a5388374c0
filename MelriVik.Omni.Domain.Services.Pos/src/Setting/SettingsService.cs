using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MelveDex.Core;
using MelveDex.Domain;
using MelveDex.Domain.ExternalAccessoryManagement;
using MelveDex.Factory.Droid;

namespace MelriVik.Omni.Domain.Services.Pos.Setting
{
    /// <summary>
    /// Keeps the payment terminal plugin the POS works with: picks it through the plugin factory,
    /// starts it, and hands its settings, connection status and scanner to the screens.
    /// </summary>
    public class SettingsService
    {
        private const string PluginId = "Pos";

        private readonly Logger logger = new Logger();
        private ExternalAccessoryType externalAccessoryType = ExternalAccessoryType.None;
        private IEAManagement eaManagement;
        private IBarcodeReaderService barcodeScanner;

        public ConnectionStatus PedConnectionStatus { get; private set; } = ConnectionStatus.Disconnected;
        public bool ConnectionInitialized { get; private set; }

        public event BarcodeEventHandler OnBarcodeScanned;
        public event EventHandler<string> PairEvent;
        public event EventHandler<ConnectionStatus> PedConnectionStatusChanged;

        public SettingsService(ExternalAccessoryType externalAccessoryType)
        {
            SetPaymentServiceProvider(externalAccessoryType);
        }

        public IEAManagement GetEaManagement()
        {
            return eaManagement;
        }

        /// <summary>
        /// Choosing the plugin already in use keeps it, with its connection and settings. None
        /// leaves the POS without a terminal. Another plugin starts disconnected, and the screens
        /// are told.
        /// </summary>
        public void SetPaymentServiceProvider(ExternalAccessoryType externalAccessoryType)
        {
            if (externalAccessoryType == this.externalAccessoryType && (eaManagement != null || externalAccessoryType == ExternalAccessoryType.None))
            {
                return;
            }

            if (eaManagement != null)
            {
                eaManagement.ConnectionStatusChanged -= OnConnectionStatusChanged;
                _ = eaManagement.TerminateAsync();
            }

            this.externalAccessoryType = externalAccessoryType;
            eaManagement = externalAccessoryType == ExternalAccessoryType.None ? null : PluginFactory.GetPluginFactory().GetEAM(externalAccessoryType, PluginId);
            barcodeScanner = null;
            ConnectionInitialized = false;

            if (eaManagement != null)
            {
                eaManagement.ConnectionStatusChanged += OnConnectionStatusChanged;
            }
            OnConnectionStatusChanged(ConnectionStatus.Disconnected);
        }

        /// <summary>
        /// Starts the plugin and tells the screens its status. A plugin that fails to start (a
        /// setting missing, the terminal out of reach) has its error logged, and the screens are
        /// told the connection failed; the next call tries again.
        /// </summary>
        public async Task InitConnection()
        {
            if (eaManagement == null)
            {
                return;
            }

            try
            {
                await eaManagement.InitAsync();
                ConnectionInitialized = true;
                OnConnectionStatusChanged(await eaManagement.GetConnectionStatusAsync());
            }
            catch (Exception e)
            {
                logger.Log(LoggingLevel.Error, $"Payment terminal {externalAccessoryType} failed to start: {e.Message}");
                OnConnectionStatusChanged(ConnectionStatus.ConnectionError);
            }
        }

        /// <summary>
        /// Starts the plugin first when it has not been started.
        /// </summary>
        public async Task<ConnectionStatus> GetConnectionStatus()
        {
            if (eaManagement == null)
            {
                return ConnectionStatus.Disconnected;
            }

            if (!ConnectionInitialized)
            {
                await InitConnection();
            }
            PedConnectionStatus = await eaManagement.GetConnectionStatusAsync();
            return PedConnectionStatus;
        }

        public List<MelveDex.Domain.ExternalAccessoryManagement.Setting> GetPaymentProviderSettings()
        {
            return eaManagement?.GetSettingsService().GetSettings() ?? new List<MelveDex.Domain.ExternalAccessoryManagement.Setting>();
        }

        /// <summary>
        /// The plugin checks the value and throws when it refuses it.
        /// </summary>
        public void SetPaymentProviderSetting(SettingType settingType, string value)
        {
            eaManagement.GetSettingsService().SetValue(settingType, value);
        }

        public void SetPaymentProviderSetting(SettingType settingType, bool value)
        {
            eaManagement.GetSettingsService().SetValue(settingType, value);
        }

        /// <summary>
        /// Connects the terminal; false when it can't be reached.
        /// </summary>
        public async Task<bool> PairDeviceAsync()
        {
            PairEvent?.Invoke(this, "Connecting to the terminal");
            await InitConnection();
            return eaManagement != null && PedConnectionStatus == ConnectionStatus.Connected;
        }

        public async Task<bool> UnpairDeviceAsync()
        {
            if (eaManagement == null)
            {
                return false;
            }

            await eaManagement.TerminateAsync();
            ConnectionInitialized = false;
            barcodeScanner = null;
            PedConnectionStatus = await eaManagement.GetConnectionStatusAsync();
            return true;
        }

        /// <summary>
        /// The terminal's scanner, once the plugin is started; null when it has none.
        /// </summary>
        public IBarcodeReaderService GetBarcodeScanner()
        {
            if (barcodeScanner == null && ConnectionInitialized && eaManagement is IBarcodeReader barcodeReader)
            {
                barcodeScanner = barcodeReader.GetBarcodeReaderService();
                if (barcodeScanner != null)
                {
                    barcodeScanner.BarcodeRead += (code, type) => OnBarcodeScanned?.Invoke(code, type);
                }
            }
            return barcodeScanner;
        }

        public Task StartBarcodeScanner()
        {
            GetBarcodeScanner()?.PowerOn();
            return Task.CompletedTask;
        }

        public void StopBarcodeScanner()
        {
            barcodeScanner?.PowerOff();
        }

        private void OnConnectionStatusChanged(ConnectionStatus status)
        {
            PedConnectionStatus = status;
            PedConnectionStatusChanged?.Invoke(this, status);
        }
    }
}
