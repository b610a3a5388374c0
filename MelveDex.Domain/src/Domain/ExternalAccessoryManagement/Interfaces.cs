/*
 * Contracts between the host and an accessory plugin. IEAManagement is the hub for setup,
 * shutdown, connection status, settings, logging and the payment side. Printing, barcode scanning
 * and reading are reached by testing the same object for IPrinter, IBarcodeReader or IReader,
 * which is how InterfaceService lists what a plugin offers.
 */
using MelveDex.Domain.EFT;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MelveDex.Domain.ExternalAccessoryManagement
{
    /// <summary>
    /// Entry point of every plugin: the host creates it, starts it and asks it for its services.
    /// </summary>
    public interface IEAManagement
    {
        event ConnectionStatusChanged ConnectionStatusChanged;
        Task InitAsync();
        Task TerminateAsync();
        Task<ConnectionStatus> GetConnectionStatusAsync();
        ISettingsService GetSettingsService();
        void SetLogService(ILogService logService);
        Task<List<InterfaceTypes>> GetPluginFeaturesAsync();
        /// <summary>
        /// InterfaceService counts the plugin as offering EFT only when this returns an IPED or
        /// IPIS.
        /// </summary>
        IEFT GetEFT();
    }

    public interface IBarcodeReader
    {
        IBarcodeReaderService GetBarcodeReaderService();
    }

    public interface IBarcodeReaderService
    {
        event BarcodeEventHandler BarcodeRead;
        bool OverrideScanEvent();
        void PowerOn();
        void PowerOff();
        void SetMode(ScanMode mode);
    }

    public interface IReader
    {
        Task<ReaderResponse> ReadAsync(ReaderRequest readerRequest);
    }

    public interface IPrinter
    {
        IPrinterService GetPrinterService();
    }

    public interface IPrinterService
    {
        event PrintingStatus PrintingEvent;
    }

    public interface IBitmapPrinting
    {
        Task<bool> PrintAsync(object bitmap, BitmapType bitmapType);
    }

    public interface IReceiptPrinting
    {
        /// <summary>
        /// Takes lines that carry their own size and weight, unlike ITextPrinting's single string.
        /// </summary>
        Task<bool> PrintAsync(List<ReceiptLine> printBuffer);
    }

    public interface ITextPrinting
    {
        Task<bool> PrintAsync(string text);
    }

    public interface ILineFeedPrinting
    {
        Task<bool> LineFeed();
    }

    public interface IPrinterFontHandle
    {
        string GetFontFamily();
        void SetAbsolutePath(string absoluteFilePath);
    }
}
