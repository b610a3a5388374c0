/*
 * Sends payment traffic to the Adyen cloud services through the Adyen library: Terminal API
 * sale-to-POI requests, direct authorisations, and adjust, capture or cancel modifications. Each
 * public operation first calls UpdateClientConfig, which reads the settings, checks the required
 * values and replaces the inherited `client` with a new one. A settings change therefore takes
 * effect on the next call without a restart. InitializeConnection must run first, because it
 * stores the settings service that UpdateClientConfig reads. Failures from these calls are passed
 * to the base class's ProcessException, and whatever it returns is thrown.
 */
using Adyen;
using Adyen.Constants;
using Adyen.Model.Modification;
using Adyen.Model.Nexo.Message;
using Adyen.Service;
using MelveDex.Domain;
using MelveDex.Domain.EFT;
using MelveDex.Domain.ExternalAccessoryManagement;
using MelveDex.Plugin.AdyenCom.Switch;
using MelveDex.Plugin.AdyenCom.Switch.COM;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;

namespace MelveDex.Plugin.AdyenCom.Cloud
{
    public class DAL : DALSwitch, IDAL
    {
        public DAL(PluginLogger pluginLogger) : base(pluginLogger)
        {

        }

        /// <summary>
        /// Stores the settings service and builds a client once, so missing settings show up at
        /// start-up rather than on the first payment; the failure is logged and rethrown with
        /// `throw;`, which keeps the original stack trace.
        /// </summary>
        public override void InitializeConnection(ISettingsService ss)
        {
            settingsService = ss;
            try
            {
                UpdateClientConfig();
            }
            catch (Exception e)
            {
                Log(LoggingLevel.Critical, "Unable to initialize connection: e: " + e);
                throw;
            }
        }

        public override async Task<Adyen.Model.Nexo.SaleToPOIResponse> ProcessTransactionAsync(SaleToPOIRequest requestData)
        {
            try
            {
                // The config rebuild and the Terminal API call both run inside a thread-pool task;
                // their exceptions come back through the await and reach the catch below.
                return await Task.Run(async () =>
                {
                    UpdateClientConfig();
                    return await new PosPaymentCloudApi(client).TerminalApiCloudSynchronousAsync(requestData);
                }); 
            }
            catch (Exception e)
            {
                throw ProcessException(e);
            }
        }

        public async override Task<string> ProcessTransactionRawAsync(SaleToPOIRequest requestData)
        {
            try
            {
                UpdateClientConfig();
                // Uses the library's asynchronous cloud call instead of the synchronous one, and
                // returns the response serialized to a JSON string rather than as a typed object.
                return JsonConvert.SerializeObject(await new PosPaymentCloudApi(client).TerminalApiCloudAsynchronousAsync(requestData));
            }
            catch (Exception e)
            {
                throw ProcessException(e);
            }
        }

        public override async Task<Adyen.Model.PaymentResult> ProcessAuthorisationAsync(Adyen.Model.PaymentRequest request)
        {
            try
            {
                UpdateClientConfig();
                // Direct card authorisation through the library's Payment service, using the
                // client that was just rebuilt.
                return await new Payment(client).AuthoriseAsync(request);
            }
            catch (Exception e)
            {
                throw ProcessException(e);
            }
        }

        /// <summary>
        /// Checks only the API key; the other required settings are checked later by
        /// UpdateClientConfig. A missing key throws instead of returning false, so any value this
        /// returns is true.
        /// </summary>
        public override bool ValidateSettingsAsync(ISettingsService settingsService)
        {
            if (string.IsNullOrEmpty(settingsService.GetValueString(SettingType.APIKey)))
            {
                Log(LoggingLevel.Critical, "API key missing from Settings");
                throw new EAException(EAException.EAErrorCode.ConfigCheckError, "API key is missing");
            }
            return true;
        }

        public override async Task<ModificationResult> ProcessModificationRequestAsync(object requestData)
        {
            // The modification service calls here are synchronous, so the whole body runs in
            // Task.Run to give callers an awaitable result.
            return await Task.Run(() =>
            {
                try
                {
                    UpdateClientConfig();
                    ModificationResult modificationResult = new ModificationResult();
                    Modification service = new Modification(client);

                    // Chooses the call by the request's runtime type, testing adjust, then
                    // capture, then cancel; the first match wins.
                    if (requestData is AdjustAuthorisationRequest)
                    {
                        Log(LoggingLevel.Information, ((AdjustAuthorisationRequest)requestData).ToString());
                        modificationResult = service.AdjustAuthorisation((AdjustAuthorisationRequest)requestData);
                    }
                    else if (requestData is CaptureRequest)
                    {
                        Log(LoggingLevel.Information, ((CaptureRequest)requestData).ToString());
                        modificationResult = service.Capture((CaptureRequest)requestData);
                    }
                    else if (requestData is CancelRequest)
                    {
                        Log(LoggingLevel.Information, ((CancelRequest)requestData).ToString());
                        modificationResult = service.Cancel((CancelRequest)requestData);
                    }
                    else
                    {
                        Log(LoggingLevel.Critical, "Unknown Adyen object received while processing modification request");
                        // This EFTException is thrown inside the try, so it also goes through
                        // ProcessException below.
                        throw new EFTException(EFTException.EFTErrorCode.Unknown, "Could not parse the request");
                    }

                    Log(LoggingLevel.Information, modificationResult.ToString());
                    return modificationResult;
                }
                catch (Exception e)
                {
                    throw ProcessException(e);
                }
            });
        }

        #region private
        /// <summary>
        /// Reads five settings, of which four are always required. The checks run in a fixed order,
        /// so when several values are missing only the first is reported: with both the API key and
        /// the merchant account empty, the error is about the API key. The environment prefix is
        /// needed only for live use.
        /// </summary>
        private void UpdateClientConfig()
        {
            string modificationEndpoint = settingsService.GetValueString(SettingType.CloudModificationEndpoint);
            string cloudApiEndPoint = settingsService.GetValueString(SettingType.TerminalAPIEndpoint);
            string apiKey = settingsService.GetValueString(SettingType.APIKey);
            string merchantAccount = settingsService.GetValueString(SettingType.MerchantAccount);
            string liveEndpointURLPrefix = settingsService.GetValueString(SettingType.EnvironmentPrefix);

            // Built before the checks but filled only after all of them pass, so a failed check
            // leaves the previous client in place.
            Config config = new Config();

            if (string.IsNullOrEmpty(apiKey))
            {
                Log(LoggingLevel.Critical, "API key is missing, cannot establish connection");
                throw new EAException(EAException.EAErrorCode.ConfigCheckError, "API key is missing, cannot establish connection");
            }
            if (string.IsNullOrEmpty(modificationEndpoint))
            {
                Log(LoggingLevel.Critical, "Modification endpoint value is missing, cannot establish connection");
                throw new EAException(EAException.EAErrorCode.ConfigCheckError, "Modification endpoint value is missing, cannot establish connection");
            }
            if (string.IsNullOrEmpty(merchantAccount))
            {
                Log(LoggingLevel.Critical, "Merchant ID is missing, cannot establish connection");
                throw new EAException(EAException.EAErrorCode.ConfigCheckError, "Merchant ID is missing, cannot establish connection");
            }
            if (string.IsNullOrEmpty(cloudApiEndPoint))
            {
                Log(LoggingLevel.Critical, "Terminal API endpoint value is missing, cannot establish connection");
                throw new EAException(EAException.EAErrorCode.ConfigCheckError, "Terminal API endpoint value is missing, cannot establish connection");
            }

            config.Endpoint = modificationEndpoint;
            config.CloudApiEndPoint = cloudApiEndPoint;
            config.MerchantAccount = merchantAccount;
            config.XApiKey = apiKey;

            // Live is chosen only if the modification endpoint contains the lowercase text "live".
            // Example: an endpoint with "live" and an empty prefix throws; an endpoint without it
            // gets a Test client and the prefix is ignored.
            if (modificationEndpoint.Contains("live"))
            {
                if (string.IsNullOrEmpty(liveEndpointURLPrefix))
                {
                    Log(LoggingLevel.Critical, "Live endpoint url prefix value is required for LIVE environment");
                    throw new EAException(EAException.EAErrorCode.ConfigCheckError, "Live endpoint url prefix value is required for LIVE environment");
                }
                client = new Client(apiKey, Adyen.Model.Enum.Environment.Live, liveEndpointURLPrefix);

            }
            else
            {
                client = new Client(apiKey, Adyen.Model.Enum.Environment.Test);
            }

            if (client != null)
            {
                // Replaces the Config the Client constructor created, so the endpoints, merchant
                // account and key from settings are the ones used.
                client.Config = config;
                // Each call creates a new client, so this handler is attached to each new instance
                // rather than piling up on a single one.
                client.LogCallback += OnLogReceived;
            }
        }
        #endregion
    }
}
