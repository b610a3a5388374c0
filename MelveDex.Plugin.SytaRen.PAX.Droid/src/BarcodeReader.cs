/*
 * Connects a rear scanner from the Neptune DAL to the barcode reader service. The constructor
 * builds the scanner with OnBarcodeScanned as its callback, and PowerOn starts a scan. Each code
 * the scanner reports is logged and raised again through BarcodeRead.
 */
namespace MelveDex.Plugin.SytaRen.PAX.Droid
{
    using MelveDex.Domain;
    using MelveDex.Domain.ExternalAccessoryManagement;
    using Com.Pax.Dal;
    using Com.Pax.Dal.Entity;

    public class BarcodeReader : IBarcodeReaderService
    {
        private EAManagement eaManagement;
        private Neptune.Scanner scanner;
        private readonly PluginLogger _pluginLogger;

        public event BarcodeEventHandler BarcodeRead;

        public BarcodeReader(IEAManagement IEAManagement, IDAL neptuneDal)
        {
            // The argument must be an EAManagement, because a null from this cast makes the next
            // line throw a NullReferenceException.
            this.eaManagement = IEAManagement as EAManagement;
            this._pluginLogger = eaManagement.PluginLogger;

            scanner = new Neptune.Scanner(neptuneDal, EScannerType.Rear, this.OnBarcodeScanned, eaManagement.PluginLogger);
        }

        public bool OverrideScanEvent()
        {
            return true;
        }

        public void PowerOff()
        {
        }

        public void PowerOn()
        {
            scanner.Scan();
        }

        public void SetMode(ScanMode mode)
        {
        }

        public void OnBarcodeScanned(string code, BarcodeType type)
        {
            this._pluginLogger.Log(LoggingLevel.Information, "OnBarcodeScanned event fired");
            BarcodeRead?.Invoke(code, type);
        }
    }
}
