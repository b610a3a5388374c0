/*
 * Adapts the printer SDK's callback interface to a PrintingStatus delegate. Success is reported as
 * the Success name, and errors as the Error name followed by the SDK's error code.
 */
using Com.Pax.Dal;
using MelveDex.Domain;
using MelveDex.Domain.ExternalAccessoryManagement;

namespace MelveDex.Plugin.Pax.Hardware.COM
{
	public class PrinterListener : Java.Lang.Object, IPrinterPinterListener
	{
		private readonly PluginLogger _pluginLogger;

		public event PrintingStatus StatusReport;

		public PrinterListener(PrintingStatus OnPrintingStatusReported, PluginLogger pluginLogger)
		{
			StatusReport += OnPrintingStatusReported;
			_pluginLogger = pluginLogger;
		}

		public void OnError(int p0)
		{
			_pluginLogger.Log(LoggingLevel.Information, "PrinterListener.OnError");
			_pluginLogger.Log(LoggingLevel.Critical, PrintingProcess.Error.ToString() + ":" + p0);
			// The text sent to subscribers has a space after the colon, while the logged text does
			// not; for example, code 2 is sent as Error: 2.
			StatusReport?.Invoke(PrintingProcess.Error.ToString() + ": " + p0);
		}

		public void OnSucc()
		{
			_pluginLogger.Log(LoggingLevel.Information, "PrinterListener.OnSucc");
			StatusReport?.Invoke(PrintingProcess.Success.ToString());
		}
	}
}
