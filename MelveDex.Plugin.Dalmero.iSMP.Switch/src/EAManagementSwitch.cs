using MelveDex.Core;
using MelveDex.Domain;
using MelveDex.Domain.EFT;
using MelveDex.Domain.ExternalAccessoryManagement;
using MelveDex.Plugin.Dalmero.iSMP.Switch.DalmeroRequest;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace MelveDex.Plugin.Dalmero.iSMP.Switch
{
    public abstract class EAManagementSwitch : IEAManagement, IBarcodeReader
    {
        public IDAL dal;
        public ISettingsService settingsService;

        private PluginLogger _pluginLogger;
        internal IDAL Dal
        {
            get
            {
                if (dal == null)
                {
                    dal = new DAL();
                }
                return dal;
            }
        }

        internal PluginLogger PluginLogger
        {
            get
            {
                if (_pluginLogger == null )
                {
                    _pluginLogger = new PluginLogger();
                }
                return _pluginLogger;
            }
        }

        public abstract IEFT GetEFT();
        public abstract IBarcodeReaderService GetBarcodeReaderService();

        public event ConnectionStatusChanged ConnectionStatusChanged;

        protected ConnectionStatus connectionStatus = ConnectionStatus.Disconnected;

        public EAManagementSwitch(IDAL dal, ISettingsService settingsService)
        {
            this.dal = dal;
            this.settingsService = settingsService;
        }

        ///// <summary>
        ///// iPOS calls this method to find out the connection status of the external device
        ///// </summary>
        ///// <returns>Connection status</returns>
        public async Task<ConnectionStatus> GetConnectionStatusAsync()
        {
            PluginLogger.Log(LoggingLevel.Trace, "GetConnectionStatusAsync()");
            return await Task.Run(() =>
            {
                PluginLogger.Log(LoggingLevel.Info, "Connection status: " + connectionStatus.ToString());
                return connectionStatus;
            });
        }

        /// <summary>
        /// Returns the settings service. Use this class from the plugin to access the settings.
        /// This settings service is injected in the constructor so it is safe to use the settings service right away.
        /// </summary>
        /// <returns>An instance of the settings service</returns>
        public ISettingsService GetSettingsService()
        {
            PluginLogger.Log(LoggingLevel.Trace, "GetSettings()");
            return settingsService;
        }

        /// <summary>
        /// This method is invoked directly after plugin is loaded into ExternalDeviceManager in iPOS. If the LogService is used it can somewhat be assumed that this method has been called.
        /// </summary>
        /// <param name="logService">The logger that is used to log from the plugin</param>
        public void SetLogService(ILogService logService)
        {
            PluginLogger.SetLogService(logService);
        }

        /// <summary>
        /// Writes a message to the plugin log
        /// </summary>
        /// <param name="logLevel">The level of the message</param>
        /// <param name="message">The message to log</param>
        public void Log(LoggingLevel logLevel, string message)
        {
            PluginLogger.Log(logLevel, message);
        }

        /// <summary>
        /// Function send back with each status change from EDM
        /// </summary>
        /// <param name="status">Current connection status set from EDM</param>
        public void OnConnectionStatusChanged(ConnectionStatus status)
        {
            ConnectionStatusChanged?.Invoke(status);
        }

        /// <summary>
        /// Called when iPOS EDM loads the plug-in 
        /// </summary>
        public virtual async Task InitAsync()
        {
            PluginLogger.Log(LoggingLevel.Trace, "InitAsync()");
            try
            {
                await dal.StartTcpServerAsync(PluginLogger);
            }
            catch (Exception ex)
            {
                PluginLogger.Log(LoggingLevel.Error, ex.Message);
                throw new EAException(EAException.EAErrorCode.ExternalAccessoryUnplugged, ex.Message, ex);
            }
        }

        /// <summary>
        /// This function is called when iPOS unloads the plugin EAManagement class, meaning this library/plugin will be unloaded.
        /// </summary>
        public virtual async Task TerminateAsync()
        {
            PluginLogger.Log(LoggingLevel.Trace, "TerminateAsync()");
            await dal.StopTcpServerAsync();
        }

        public async Task<Dictionary<EAMProperties, string>> GetPropertiesAsync()
        {
            PluginLogger.Log(LoggingLevel.Trace, "GetPropertiesAsync()");
            try
            {
                var response = await dal.ProcessTransactionAsync(ConstructRawBatchStatusRequest(), PluginLogger);
                return GetPropertyList(response);
            }
            catch (EngineException ex)
            {
                PluginLogger.Log(LoggingLevel.Error, $"Exception in GetProperties ({ex.Message})");
                throw;
            }
            catch (ArgumentException argEx)
            {
                PluginLogger.Log(LoggingLevel.Error, $"ArgumentException in GetProperties ({argEx.Message})");
                throw new EFTException(EFTException.EFTErrorCode.ParameterError, argEx.Message, argEx);
            }
            catch (Exception ex)
            {
                PluginLogger.Log(LoggingLevel.Error, $"Exception in GetProperties ({ex.Message})");
                throw new EFTException(EFTException.EFTErrorCode.GeneralError, ex.Message, ex);
            }
        }

        /// <summary>
        /// This function returns every interface that this accessory supports. For instance if printing is supported it returns a 
        /// list of one item, InterfaceTypes.Printing
        /// </summary>
        /// <returns></returns>
        public async Task<List<InterfaceTypes>> GetPluginFeaturesAsync()
        {
            PluginLogger.Log(LoggingLevel.Trace, "GetPluginFeaturesAsync()");
            // returning the implementation for each interface found anywhere (like this one)
            return await InterfaceService.GetTypesAsync(this);
        }

        private string ConstructRawBatchStatusRequest()
        { 
            return new BatchRequest()
            {
                MsgType = MessageType.Management,
                MsgCode = MessageCode.PrintTransactionSummary,
                PosPrint = "0"
            }.ToString();
        }

        // return all the interesting parts of the receipt.
        private Dictionary<EAMProperties, string> GetPropertyList(string response)
        {
            //split on &
            string msgType = string.Empty; // should be "MsgType=0810"
            string msgCode = string.Empty; // "MsgCode=311"
            string receiptMsg = string.Empty;

            var fields = response.Split('&');

            foreach (var field in fields)
            {
                if (string.IsNullOrWhiteSpace(field))
                    break;

                var fieldContent = field.Split('=');
                try
                {
                    if (fieldContent.Length > 1)
                    {
                        if (fieldContent[0].Equals("MsgType"))
                        {
                            msgType = fieldContent[1];
                        }
                        else if (fieldContent[0].Equals("MsgCode"))
                        {
                            msgCode = fieldContent[1];
                        }
                        else if (fieldContent[0].Equals("Receipt"))
                        {
                            receiptMsg = fieldContent[1];
                        }
                    }
                }
                catch
                {
                    PluginLogger.Log(LoggingLevel.Warn, $"Could not get pair from \"{field}\" to a dict");
                }
            }

            if (msgType.Equals("0810") && msgCode.Equals(MessageCode.PrintTransactionSummary))
            {
                return GetReceiptInformation(receiptMsg);
            }
            
            var errorMessage = $"Unexpected code received";
            PluginLogger.Log(LoggingLevel.Error, $"Error: expecting {"0810"}/{MessageCode.PrintTransactionSummary} but received {msgType}/{msgCode}: Message={errorMessage}");
            throw new EFTException(EFTException.EFTErrorCode.UnexpectedResponse, errorMessage);

        }

        private Dictionary<EAMProperties, string> GetReceiptInformation(string receipt)
        {
            var resultList = new Dictionary<EAMProperties, string>();
            var lines = receipt.Replace("[N][L]", string.Empty).Split('\n').ToList();
            if (lines.Count > 0)
            {
                string[] values;
                foreach (var line in lines)
                {
                    values = line.Split(':');
                    if (values.Length > 1)
                    {
                        if (line.Contains("Verslun")) // Retailer - format "Verslun : / Tæki :"
                        {
                            if (values[1].Contains("Tæki"))
                            {
                                values[1] = values[1].Replace("Tæki", string.Empty).Trim();
                            }
                            if (values.Length > 2)
                            {
                                resultList.Add(EAMProperties.StoreName, $"{values[1]}/{values[2]}");
                            }
                            else
                            {
                                resultList.Add(EAMProperties.StoreName, $"{values[1]}");
                            }
                        }
                        else if (line.Contains("Bunkanúmer")) // Store number (bunkanúmer)
                        {
                            resultList.Add(EAMProperties.StoreNumber, values[1]);
                        }
                        else if (line.Contains("Samningsnr")) // Merchant number (samningsnúmer)
                        {
                            resultList.Add(EAMProperties.MerchantNumber, values[1]);
                        }
                    }
                }
            }
            return resultList;
        }

        /// <summary>
        /// iPOS calls this method with the EAMProperty key and a value
        /// </summary>
        /// <param name="property">The EAMProperty</param>
        /// <param name="value">The value of the property</param>
        /// <returns></returns>
        public Task SetPropertyAsync(EAMProperties property, string value)
        {
            return Task.CompletedTask;
        }
    }
}
