/*
 * Adapts PAX printer callbacks to the plugin's PrintingStatus delegate. OnError and OnSucc turn
 * the printer's result into a status string and pass it to the handler given at construction.
 */
using System;
using Com.Pax.Dal;
using MelveDex.Domain;
using MelveDex.Domain.EFT;
using MelveDex.Domain.ExternalAccessoryManagement;

namespace MelveDex.Plugin.SytaRen.PAX.Droid.PAX
{
    /// <summary>
    /// Derives from Java.Lang.Object so it can be handed to the Java printer API as a callback
    /// object.
    /// </summary>
    public class PrinterListener : Java.Lang.Object, IPrinterPinterListener
    {
        private readonly PluginLogger _pluginLogger;

        public event PrintingStatus StatusReport;

        public PrinterListener(PrintingStatus OnPrintingStatusReported, PluginLogger pluginLogger)
        {
            // A null handler leaves the event empty, and the ?.Invoke calls below then do nothing.
            StatusReport += OnPrintingStatusReported;
            _pluginLogger = pluginLogger;
        }

        // Methods
        public void OnError(int p0)
        {
            _pluginLogger.Log(LoggingLevel.Information, string.Format("PrinterListener.OnError"));

            // The error code is logged and also passed to the handler, so callers see the raw
            // printer error value.
            _pluginLogger.Log(LoggingLevel.Error, $"{PrintingProcess.PrinterListenerError.ToString()}:{p0.ToString()}");
            StatusReport?.Invoke($"{PrintingProcess.PrinterListenerError.ToString()}: {p0.ToString()}");
        }
        public void OnSucc()
        {
            _pluginLogger.Log(LoggingLevel.Information, string.Format("PrinterListener.OnSucc"));

            StatusReport?.Invoke(PrintingProcess.PrinterListenerSuccessful.ToString());
        }
    }
}
