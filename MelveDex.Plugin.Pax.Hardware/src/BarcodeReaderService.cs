using Com.Pax.Dal;
using Com.Pax.Dal.Entity;
using MelveDex.Domain;
using MelveDex.Domain.ExternalAccessoryManagement;
using MelveDex.Plugin.Pax.Hardware.COM;
using Android.OS;
using System.Threading.Tasks;

namespace MelveDex.Plugin.Pax.Hardware
{
	public class BarcodeReaderService : IBarcodeReaderService
	{
		private Scanner scanner;
		private TaskCompletionSource<string> barcodeTcs;
		private EAManagement _eam;
		private readonly PluginLogger _pluginLogger;

		public BarcodeReaderService(IEAManagement IEAManagement, IDAL neptuneDal, TaskCompletionSource<string>? tcs = null)
		{
			// The argument must be an EAManagement. Any other implementation leaves _eam null, and
			// the next line then throws.
			_eam = IEAManagement as EAManagement;
			scanner = new Scanner(neptuneDal, EScannerType.Rear, OnBarcodeScanned, _eam.PluginLogger);
			_pluginLogger = _eam.PluginLogger;
			barcodeTcs = tcs;
		}

		public event BarcodeEventHandler BarcodeRead;

		public bool OverrideScanEvent()
		{
			// Return if the scanning event has been aborted/overwritten
			return true;
		}

		/// <summary>
		/// Turn OFF the barcode reader
		/// </summary>
		public void PowerOff()
		{

		}

		/// <summary>
		/// Turn ON the barcode reader
		/// </summary>
		public void PowerOn()
		{
			scanner.Scan();
		}

		/// <summary>
		/// Set the scanner in position to scan a nearta/touch barcode type.
		/// </summary>
		/// <param name="mode"></param>
		public void SetMode(ScanMode mode)
		{
		}

		public void OnBarcodeScanned(string code, BarcodeType type)
		{
			_pluginLogger.Log(LoggingLevel.Debug, "OnBarcodeScanned event fired");
			// The source is completed on every callback, including the empty code sent on cancel,
			// so a waiting ReadAsync resumes with an empty string. It is null when this service
			// comes from GetBarcodeReaderService.
			barcodeTcs?.SetResult(code);
			// Empty codes come from a cancelled scan, so they never raise BarcodeRead.
			if (!string.IsNullOrEmpty(code))
			{
				BarcodeRead?.Invoke(code, type);
			}
		}
	}
}
