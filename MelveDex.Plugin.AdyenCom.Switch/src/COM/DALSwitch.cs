using Adyen;
using Adyen.Model.Modification;
using Adyen.Model.Nexo;
using Adyen.Model.Nexo.Message;
using MelveDex.Domain;
using MelveDex.Domain.EFT;
using System;
using System.Threading.Tasks;

namespace MelveDex.Plugin.AdyenCom.Switch.COM
{
    /// <summary>
    /// Base of the Adyen data layers: each one builds the Adyen client from the settings and sends the
    /// requests its own way (cloud or local).
    /// </summary>
    public abstract class DALSwitch
    {
        protected ISettingsService settingsService;
        protected Client client;
        private readonly PluginLogger pluginLogger;

        protected DALSwitch(PluginLogger pluginLogger)
        {
            this.pluginLogger = pluginLogger;
        }

        public abstract void InitializeConnection(ISettingsService ss);

        public abstract Task<SaleToPOIResponse> ProcessTransactionAsync(SaleToPOIRequest requestData);

        public abstract Task<string> ProcessTransactionRawAsync(SaleToPOIRequest requestData);

        public abstract Task<Adyen.Model.PaymentResult> ProcessAuthorisationAsync(Adyen.Model.PaymentRequest request);

        public abstract bool ValidateSettingsAsync(ISettingsService settingsService);

        public abstract Task<ModificationResult> ProcessModificationRequestAsync(object requestData);

        protected void Log(LoggingLevel loggingLevel, string message)
        {
            pluginLogger.Log(loggingLevel, message);
        }

        /// <summary>
        /// Engine exceptions pass on unchanged; any other failure on the way to Adyen becomes an
        /// EFTException that keeps it as inner exception.
        /// </summary>
        protected Exception ProcessException(Exception e)
        {
            if (e is EngineException)
            {
                return e;
            }
            Log(LoggingLevel.Error, "Request to Adyen failed: " + e);
            return new EFTException(EFTException.EFTErrorCode.EFT_DEVICE_NOT_REACHABLE, e.Message, e);
        }

        /// <summary>
        /// The Adyen client's own log lines (requests and responses) go to the plugin log.
        /// </summary>
        protected void OnLogReceived(string message)
        {
            Log(LoggingLevel.Debug, message);
        }
    }
}
