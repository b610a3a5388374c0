/*
 * Listens to one terminal scanner and forwards its results through BarcodeDataReceived. Scan opens
 * the scanner and starts it with this object as the listener. The SDK then calls onScannerRead for
 * each read, and OnFinish or OnCancel at the end.
 */
using Com.Pax.Dal;
using Com.Pax.Dal.Entity;
using MelveDex.Domain;
using MelveDex.Domain.ExternalAccessoryManagement;

namespace MelveDex.Plugin.Pax.Hardware.COM
{
	public class Scanner : Java.Lang.Object, IScannerScanListener
	{
		private IScanner scanner;
		private readonly PluginLogger _pluginLogger;

		public event BarcodeEventHandler BarcodeDataReceived;

		/// <summary>
		/// The handler passed in is subscribed right away, so results reach it without a separate
		/// subscription step. BarcodeReaderService passes its OnBarcodeScanned method here.
		/// </summary>
		public Scanner(IDAL dal, EScannerType scannerType, BarcodeEventHandler BarcodeRead, PluginLogger pluginLogger)
		{
			scanner = dal.GetScanner(scannerType);
			BarcodeDataReceived += BarcodeRead;
			_pluginLogger = pluginLogger;
		}

		public void Scan()
		{
			_pluginLogger.Log(LoggingLevel.Information, "Scanner.Scan");
			// When the DAL has no scanner of the requested type, Scan does nothing and no callback
			// ever arrives.
			if (scanner != null)
			{
				scanner.Open();
				_pluginLogger.Log(LoggingLevel.Debug, "Scanner is open");
				scanner.Start(this);
			}
		}

		public void OnCancel()
		{
			_pluginLogger.Log(LoggingLevel.Information, "Pax.Scanner.OnCancel");
			scanner.Close();
			// A cancel is reported as an empty code. BarcodeReaderService still completes its
			// pending task with that empty string, but it does not raise BarcodeRead.
			BarcodeDataReceived?.Invoke("", BarcodeType.Barcode);
		}

		public void OnFinish()
		{
			_pluginLogger.Log(LoggingLevel.Information, "Pax.Scanner.OnFinish");
			// Finishing only closes the scanner; subscribers are not notified.
			scanner.Close();
		}

		public void onScannerRead(string p0)
		{
			_pluginLogger.Log(LoggingLevel.Information, "Pax.Scanner.OnScannerRead|p0="+p0);
			BarcodeDataReceived?.Invoke(p0, BarcodeType.Barcode);
		}
	}
}
