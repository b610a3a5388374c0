/*
 * Defines the shared base for printer drivers. Subclasses supply connection handling and
 * single-element print calls. PrintReceipt first checks every barcode line in a receipt, then
 * sends each line to the matching abstract print call. GetAvailablePrinters builds the
 * per-platform list of printer choices as PrinterInfo entries, each pairing a printer type with
 * its display text.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Infrastructure.Devices.Printer.Base.Utils;
using MelriVik.Omni.Domain.DataModel.Base.Printer;
using MelriVik.Omni.Domain.DataModel.Base.Utils;

namespace Infrastructure.Devices.Printer.Base
{
    /// <summary>
    /// Derives from Java.Lang.Object, so each driver instance is backed by a Java peer object on
    /// Android.
    /// </summary>
    public abstract class PrinterBase : Java.Lang.Object
    {
        public abstract PrinterTypes PrinterType { get; }

        public virtual PrinterConnectionTypes ConnectionType => PrinterConnectionTypes.None;

        public virtual bool UsesPrinterWidth => false;

        /// <summary>
        /// Each read builds a new empty list by default, so changes to the returned list are not
        /// kept; drivers override this and the next property to list what they support.
        /// </summary>
        public virtual List<PrinterModels> PrinterModels => new List<PrinterModels>();

        public virtual List<PrinterLanguages> PrinterLanguages => new List<PrinterLanguages>();

        public abstract Task<bool> IsConnected();

        public abstract Task<bool> Connect(string connectionString = "", string deviceUuid = "");

        public abstract Task<bool> Disconnect();

        public abstract Task<bool> Print(PrinterConfig printerConfig, string text, FontType fontType, FontSize fontSize);

        public abstract Task<bool> Print(string text);

        public abstract Task<bool> PrintBitmap(string base64Image);

        public abstract Task<bool> LoadImageToPrinter(string base64Image, int width, int level, int keyCode);

        public abstract Task<bool> PrintBarCode(string data, BarcodeSystem barcodeSystem, int width, int height, int characterPosition);

        public abstract Task<bool> PrintLineFeed();

        /// <summary>
        /// Returns the result of the last text, barcode or line-feed call, so an empty receipt, or
        /// one holding only images, returns false. The first of those calls that fails stops
        /// printing and returns false, and later lines stay unprinted. Line types not in the switch
        /// are skipped.
        /// </summary>
        public virtual async Task<bool> PrintReceipt(List<PrintLine> receipt, bool allowDisconnect = true, PrinterConfig config = null)
        {
            // Runs before any output, so an invalid barcode anywhere in the receipt throws
            // BarcodeInvalidException before anything is printed.
            ValidateReceipt(receipt);

            bool result = false;
            foreach (var line in receipt)
            {
                // Waits 10 ms before every line, so a 50-line receipt spends at least half a
                // second in delays alone.
                await Task.Delay(10);

                switch (line.LineType)
                {
                    case PrintLineType.Text:
                        // config may be null, its default, and is passed to the driver unchanged.
                        result = await this.Print(config, line.Text, line.FontType, line.FontSize);
                        if (!result)
                            return false;
                        break;

                    case PrintLineType.Barcode:
                        result = await this.PrintBarCode(line.Text, line.BarcodeType, line.Width, line.Height, line.BarcodePosition);
                        if (!result)
                            return false;
                        break;

                    case PrintLineType.Image:
                        // The values "0" and "1" count as no image, like null or empty, and the
                        // line is skipped.
                        if (!string.IsNullOrEmpty(line.Base64Image) && line.Base64Image != "0" && line.Base64Image != "1")
                        {
                            try
                            {
                                // The PrintBitmap result is discarded and any exception is
                                // swallowed, so a failed image never stops the receipt or changes
                                // the returned result.
                                await this.PrintBitmap(line.Base64Image);
                            }
                            catch (System.Exception)
                            {

                            }
                        }
                        break;

                    case PrintLineType.LineFeed:
                        result = await this.PrintLineFeed();
                        if (!result)
                            return false;
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Only barcode lines are checked. The text must be non-empty and the type must pass
        /// ValidateBarcodeType, or the exception carries the line's text, which may be empty.
        /// </summary>
        protected virtual void ValidateReceipt(List<PrintLine> receipt)
        {
            foreach (var line in receipt)
            {
                switch (line.LineType)
                {
                    case PrintLineType.Barcode:
                        if (string.IsNullOrEmpty(line.Text))
                            throw new BarcodeInvalidException(line.Text);

                        if (!this.ValidateBarcodeType(line.BarcodeType))
                            throw new BarcodeInvalidException(line.Text);

                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Accepts UPC-A, UPC-E, EAN-13, EAN-8, Code 39 and the three Code 128 variants; Code 93
        /// and every other value return false. Drivers can override this to change which types
        /// PrintReceipt lets through.
        /// </summary>
        protected virtual bool ValidateBarcodeType(BarcodeSystem bcType)
        {
            switch (bcType)
            {
                case BarcodeSystem.UPCA:
                case BarcodeSystem.UPCE:
                case BarcodeSystem.EAN13:
                case BarcodeSystem.EAN8:
                case BarcodeSystem.Code39:
                case BarcodeSystem.Code128:
                case BarcodeSystem.Code128A:
                case BarcodeSystem.Code128B:
                    return true;
                case BarcodeSystem.Code93:
                    return false;
                default:
                    return false;
            }
        }

        /// <summary>
        /// iOS gets two entries, Demo and Seltetec. Android gets eight, or nine when eftHasPrinter
        /// adds the PED printer after the two Zebra entries. Any other platform gets an empty list.
        /// Entries keep the order they were added in.
        /// </summary>
        public static List<PrinterInfo> GetAvailablePrinters(PlatformType platform, bool eftHasPrinter)
        {
            List<PrinterInfo> printerList = new List<PrinterInfo>();

            if (platform == PlatformType.iOS)
            {
                printerList.Add(new PrinterInfo
                {
                    PrinterType = PrinterTypes.Demo,
                    Description = "Demo"
                });
                printerList.Add(new PrinterInfo
                {
                    PrinterType = PrinterTypes.SeltetecBluetooth,
                    Description = "Seltetec (Bluetooth)"
                });
            }
            else if (platform == PlatformType.Android)
            {
                printerList.Add(new PrinterInfo
                {
                    PrinterType = PrinterTypes.Demo,
                    Description = "Demo"
                });
                printerList.Add(new PrinterInfo
                {
                    PrinterType = PrinterTypes.NavPrint,
                    Description = "LS Central printing station"
                });
                printerList.Add(new PrinterInfo
                {
                    PrinterType = PrinterTypes.ZebraLinkOSBluetooth,
                    Description = "Zebra LinkOS (Bluetooth)"
                });
                printerList.Add(new PrinterInfo
                {
                    PrinterType = PrinterTypes.ZebraLinkOSNetwork,
                    Description = "Zebra LinkOS (Network)"
                });
                if (eftHasPrinter)
                {
                    printerList.Add(new PrinterInfo
                    {
                        PrinterType = PrinterTypes.PedPrint,
                        Description = "PED printer"
                    });
                }
                printerList.Add(new PrinterInfo
                {
                    PrinterType = PrinterTypes.EpsonEposBluetooth,
                    Description = "Epson Epos (Bluetooth)"
                });
                printerList.Add(new PrinterInfo
                {
                    PrinterType = PrinterTypes.EpsonEposNetwork,
                    Description = "Epson Epos (Network)"
                });
                printerList.Add(new PrinterInfo
                {
                    PrinterType = PrinterTypes.SeltetecBluetooth,
                    Description = "Seltetec (Bluetooth)"
                });
                printerList.Add(new PrinterInfo
                {
                    PrinterType = PrinterTypes.SunmiBuiltIn,
                    Description = "SUNMI Built-in (Beta)"
                });
            }
            return printerList;
        }
    }

    public class PrintResult
    {
        public bool PrintSuccess { get; set; }

        public string Message { get; set; }
    }

    /// <summary>
    /// GetAvailablePrinters sets PrinterType to the enum value and Description to the text shown
    /// for it.
    /// </summary>
    public class PrinterInfo
    {
        public PrinterTypes PrinterType { get; set; }
        public string Description { get; set; }
    }

}
