/*
 * Drives a PAX hardware scanner and hands each read value to subscribers of BarcodeDataReceived.
 * The constructor fetches the scanner from the DAL and subscribes the given handler. Scan opens
 * the scanner and registers this object as its listener. The listener's onScannerRead raises the
 * event, and its OnFinish and OnCancel both close the scanner.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Com.Pax.Dal;
using Com.Pax.Dal.Entity;
using Com.Pax.Dal.Exceptions;
using Java.Lang;
using MelveDex.Domain;
using MelveDex.Domain.ExternalAccessoryManagement;

namespace MelveDex.Plugin.SytaRen.PAX.Droid.Neptune;

public class Scanner : Java.Lang.Object, IScannerScanListener
{
    public event BarcodeEventHandler BarcodeDataReceived;

    private IScanner scanner;

    private readonly PluginLogger _pluginLogger;

    /// <summary>
    /// To use the PAX scanner laser.
    /// </summary>
    /// <param name="dal">The PAX DAL object</param>
    /// <param name="scannerType">The target scanner type</param>
    /// <param name="BarcodeRead">An event handler to be notified with the scanned barcode</param>
    public Scanner(IDAL dal, EScannerType scannerType, BarcodeEventHandler BarcodeRead, PluginLogger pluginLogger)
    {
        scanner = dal.GetScanner(scannerType);
        BarcodeDataReceived += BarcodeRead;
        _pluginLogger = pluginLogger;
    }

    public void Scan()
    {
        _pluginLogger.Log(LoggingLevel.Trace, "Scanner.Scan");
        // If the DAL returned no scanner, Scan does nothing, so no read is ever reported.
        if (scanner != null)
        {
            scanner.Open();
            _pluginLogger.Log(LoggingLevel.Debug, "Scanner is open");
            scanner.Start(this);
        }
    }

    public void OnCancel()
    {
        _pluginLogger.Log(LoggingLevel.Trace, "Pax.Scanner.OnCancel");
        scanner.Close();
    }

    public void OnFinish()
    {
        _pluginLogger.Log(LoggingLevel.Trace, "Pax.Scanner.OnFinish");
        scanner.Close();
    }

    public void onScannerRead(string p0)
    {
        _pluginLogger.Log(LoggingLevel.Trace, "Pax.Scanner.OnScannerRead|p0=" + p0);
        // Every value is raised as BarcodeType.QRCODE whatever was scanned; with no subscribers it
        // is only logged.
        BarcodeDataReceived?.Invoke(p0, BarcodeType.QRCODE);
    }
}
