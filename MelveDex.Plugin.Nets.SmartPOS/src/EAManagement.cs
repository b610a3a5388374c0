/*
 * Serves as the plugin's entry object for a SmartPOS card terminal: it keeps per-id settings and
 * storage, tracks a connection status, hands out EFT and printer service objects, and prints
 * merchant and customer slips for refund or payment results. InitAsync passes the Android context
 * and the signature setting to ResponseHandler and moves the status to INITIALIZED, while
 * TerminateAsync moves it to NOT_INITIALIZED. Every status change goes through one method that
 * raises ConnectionStatusChanged only when the value actually differs.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using EU.Nets.Lab.Smartpos.Sdk.Utility.Printer;
using MelveDex.Core;
using MelveDex.Domain;
using MelveDex.Domain.EFT;
using MelveDex.Domain.ExternalAccessoryManagement;
using MelveDex.Plugin.Nets.SmartPOS.Callbacks;
using Android.App;
using Android.Content;
using Java.Util;
using EU.Nets.Lab.Smartpos.Sdk.Payload;
using RefundResult = EU.Nets.Lab.Smartpos.Sdk.Payload.RefundResult;
using ISettingsService = MelveDex.Domain.ISettingsService;

namespace MelveDex.Plugin.Nets.SmartPOS;

public class EAManagement : IEAManagement, IPrinter
{
    ISettingsService settingsService;
    
    /// <summary>
    /// Read from settings on every access, so PrintReceipt sees the current value.
    /// </summary>
    internal bool SignatureRequired
    {
        get { return settingsService.GetValueBool(SettingType.RequireCardholderSignatureOnRefundReceipts); }
    }
    
    internal Context AppContext
    {
        get
        {
            return Application.Context;
        }
    }
    
    ConnectionStatus connectionStatus;
    
    internal StorageHandler StorageHandler;
    PluginLogger _pluginLogger;
    
    public event ConnectionStatusChanged? ConnectionStatusChanged;
    
    /// <summary>
    /// Created lazily on first use, which lets the constructor hand it to StorageHandler.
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
    
    public EAManagement(string id)
    {
        // Settings and storage share the same name built from id, so each plugin instance keeps
        // its own separate data.
        settingsService = Settings.CreateSettings(new MelveDex.Core.SettingsService("MelveDex.Plugin.Nets.SmartPOS-" + id));
        StorageHandler = new StorageHandler("MelveDex.Plugin.Nets.SmartPOS-" + id, PluginLogger);
        connectionStatus = ConnectionStatus.TERMINATED;
    }

    /// <summary>
    /// Only reads the field on a pool thread, so the result is the status at the moment the task
    /// runs.
    /// </summary>
    public Task<ConnectionStatus> GetConnectionStatusAsync()
    {
        return Task.Run(() => connectionStatus);
    }
    
    public IEFT GetEFT()
    {
        return new EFT(this);
    }

    public async Task<List<InterfaceTypes>> GetPluginFeaturesAsync()
    {
        PluginLogger.Log(LoggingLevel.VERBOSE, "GetPluginFeaturesAsync()");
        return await InterfaceService.GetTypesAsync(this);
    }

    public ISettingsService GetSettingsService()
    {   
        return settingsService;
    }

    public Task InitAsync() {
        return Task.Run(() => {
            PluginLogger.Log(LoggingLevel.VERBOSE, "InitAsync()");
            ResponseHandler.SetAppContext(AppContext);
            // Passes the value as of this call, so a later settings change is not forwarded until
            // InitAsync runs again.
            ResponseHandler.SetSignatureRequired(SignatureRequired);
            OnConnectionStatusChanged(ConnectionStatus.INITIALIZED);
        });
    }

    public void SetLogService(ILogService? logService)
    {
        PluginLogger.SetLogService(logService);
    }

    public Task TerminateAsync() {
        return Task.Run(() => {
            PluginLogger.Log(LoggingLevel.VERBOSE, "TerminateAsync()");
            OnConnectionStatusChanged(ConnectionStatus.NOT_INITIALIZED);
        });
    }
    
    /// <summary>
    /// A null printer, or a result that is neither a refund nor a payment, prints nothing. Refund
    /// slips follow the signature setting, while payment slips always pass false. Exceptions are
    /// logged and swallowed, so callers never see a print failure.
    /// </summary>
    internal void PrintReceipt(IResultPayload resultPayload, bool isCopy = false)
    {
        try
        {
            PluginLogger.Log(LoggingLevel.VERBOSE, "PrintReceipt()");
            var printer = SlipPrinter.Companion.GetInstance(resultPayload, AppContext, isCopy, Locale.Us);
            
            if (printer != null)
            {
                if (resultPayload is RefundResult)
                {
                    printer.PrintMerchantRefundSlip(SignatureRequired);
                    printer.PrintCustomerRefundSlip(SignatureRequired);
                    printer.Free();
                }
                else if (resultPayload is PaymentResult)
                {
                    printer.PrintMerchantPaymentSlip(false);
                    printer.PrintCustomerPaymentSlip(false);
                    printer.Free();
                }
            }
        }
        catch (Exception e)
        {
            PluginLogger.Log(LoggingLevel.ERROR, "Could not print receipts: " + e.Message);
        }
    }

    private void OnConnectionStatusChanged(ConnectionStatus status)
    {
        // Repeated calls with the same status, such as a second InitAsync, raise no event and log
        // nothing.
        if (connectionStatus != status)
        {
            connectionStatus = status;
            ConnectionStatusChanged?.Invoke(status);
            PluginLogger.Log(LoggingLevel.INFORMATION, "Connection status updated to:" + status);
        }
    }

    public IPrinterService GetPrinterService()
    {
        // Each call returns a new service that shares this plugin's logger.
        return new PrinterService(PluginLogger);
    }
}
