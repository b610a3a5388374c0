/*
 * Drives a USB receipt printer through the vendor POSPrinter wrapper, whose instance is a
 * MyPOSPrinter so bitmap printing goes through that override. Connect writes a config entry under
 * one logical device name and opens it, and ClaimPrinter later claims that opened device.
 * PrintReceipt claims the device when needed and wraps the base class's receipt rendering in a
 * print transaction. It then waits on the shared printTcs, which ListenerOnStatusChanged completes
 * from events raised by the nested SeltetecPosPrinterListener. Text is formatted with
 * escape-sequence prefixes, and barcodes are drawn with ZXing and printed as bitmaps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Com.Bxl.Config.Editor;
using Infrastructure.Devices.Printer.Base;
using Infrastructure.Devices.Printer.Base.Platforms.Android;
using Java.Interop;
using Jpos;
using Jpos.Events;
using MelriVik.Omni.Domain.DataModel.Base;
using MelriVik.Omni.Domain.DataModel.Base.Printer;
using ZXing.Net.Maui;

namespace Infrastructure.Devices.Printer.Seltetec;


public class UposPrinter : PrinterBase
{
    /// <summary>
    /// Station argument for every PrintNormal and TransactionPrint call; PrintBitmap passes its own
    /// packed value instead.
    /// </summary>
    private const int ReceiptStation = 2;
    /// <summary>
    /// TransactionPrint control values: start is sent before the base class renders the receipt
    /// lines and end after them, so the whole receipt forms one transaction.
    /// </summary>
    private const int TransactionStart = 11;
    private const int TransactionEnd = 12;
    /// <summary>
    /// MyPOSPrinter.getBitmapData maps this code to its alignment value 1.
    /// </summary>
    private const int BitmapAlignCenter = -2;
    private const int PosPrinterCategory = 2;

    /// <summary>
    /// Two-character prefix, ESC followed by '|', built once in the constructor and put before each
    /// formatting code in Print.
    /// </summary>
    private readonly string escapeCharacters;
    private readonly Context context;
    private readonly PrinterModels printerModel;
    private readonly PrinterLanguages printerLanguage;
    private readonly POSPrinter printer;
    /// <summary>
    /// Logical name used both as the config-file key in Connect and for Open in Connect and
    /// Disconnect; printerModel does not change it.
    /// </summary>
    private string deviceName = "SPP-R200III";
    /// <summary>
    /// Replaced at the start of each PrintReceipt and completed by ListenerOnStatusChanged;
    /// TrySetResult lets only the first deciding status after a replacement set the outcome, and
    /// later events change nothing.
    /// </summary>
    private TaskCompletionSource<bool> printTcs;

    public class StatusChangedEventArgs : EventArgs
    {
        public PrinterStatus Status { get; set; }
    }

    public override PrinterTypes PrinterType => PrinterTypes.Uppos;

    public override PrinterConnectionTypes ConnectionType => PrinterConnectionTypes.USB;

    /// <summary>
    /// A new list is built on each read, so callers may change it without affecting other reads.
    /// </summary>
    public override List<PrinterModels> PrinterModels => new()
    {
        Infrastructure.Devices.Printer.Base.PrinterModels.SPP_R200II,
        Infrastructure.Devices.Printer.Base.PrinterModels.SPP_R200III,
        Infrastructure.Devices.Printer.Base.PrinterModels.SPP_R210,
        Infrastructure.Devices.Printer.Base.PrinterModels.SPP_R215,
        Infrastructure.Devices.Printer.Base.PrinterModels.SPP_R220,
        Infrastructure.Devices.Printer.Base.PrinterModels.SPP_C200,
        Infrastructure.Devices.Printer.Base.PrinterModels.SPP_C300,
        Infrastructure.Devices.Printer.Base.PrinterModels.SPP_R300,
        Infrastructure.Devices.Printer.Base.PrinterModels.SPP_R310,
        Infrastructure.Devices.Printer.Base.PrinterModels.SPP_R400,
        Infrastructure.Devices.Printer.Base.PrinterModels.SPP_R410,
        Infrastructure.Devices.Printer.Base.PrinterModels.SPP_R418
    };

    public override List<PrinterLanguages> PrinterLanguages => new()
    {
        Infrastructure.Devices.Printer.Base.PrinterLanguages.US,
        Infrastructure.Devices.Printer.Base.PrinterLanguages.ARABIC,
        Infrastructure.Devices.Printer.Base.PrinterLanguages.BALTIC,
        Infrastructure.Devices.Printer.Base.PrinterLanguages.EUROPE,
        Infrastructure.Devices.Printer.Base.PrinterLanguages.CENTRAL_EUROPE,
        Infrastructure.Devices.Printer.Base.PrinterLanguages.CYRILLIC,
        Infrastructure.Devices.Printer.Base.PrinterLanguages.TURKISH,
        Infrastructure.Devices.Printer.Base.PrinterLanguages.HEBREW,
        Infrastructure.Devices.Printer.Base.PrinterLanguages.RUSSIA,
        Infrastructure.Devices.Printer.Base.PrinterLanguages.GREEK,
        Infrastructure.Devices.Printer.Base.PrinterLanguages.THAI,
        Infrastructure.Devices.Printer.Base.PrinterLanguages.DEN1,
        Infrastructure.Devices.Printer.Base.PrinterLanguages.JP_HW,
        Infrastructure.Devices.Printer.Base.PrinterLanguages.KOREA,
        Infrastructure.Devices.Printer.Base.PrinterLanguages.MAC_CE,
        Infrastructure.Devices.Printer.Base.PrinterLanguages.WINDOWS_3_0_L1,
        Infrastructure.Devices.Printer.Base.PrinterLanguages.WINDOWS_1250,
        Infrastructure.Devices.Printer.Base.PrinterLanguages.WINDOWS_1251,
        Infrastructure.Devices.Printer.Base.PrinterLanguages.WINDOWS_1252,
        Infrastructure.Devices.Printer.Base.PrinterLanguages.WINDOWS_1253,
        Infrastructure.Devices.Printer.Base.PrinterLanguages.WINDOWS_1254,
        Infrastructure.Devices.Printer.Base.PrinterLanguages.WINDOWS_1255,
        Infrastructure.Devices.Printer.Base.PrinterLanguages.WINDOWS_1256,
        Infrastructure.Devices.Printer.Base.PrinterLanguages.WINDOWS_1257,
        Infrastructure.Devices.Printer.Base.PrinterLanguages.WINDOWS_1258,
        Infrastructure.Devices.Printer.Base.PrinterLanguages.KZ1048,
        Infrastructure.Devices.Printer.Base.PrinterLanguages.AZ,
        Infrastructure.Devices.Printer.Base.PrinterLanguages.W21,
        Infrastructure.Devices.Printer.Base.PrinterLanguages.THAI_42,
        Infrastructure.Devices.Printer.Base.PrinterLanguages.THAI_11,
        Infrastructure.Devices.Printer.Base.PrinterLanguages.THAI_13,
        Infrastructure.Devices.Printer.Base.PrinterLanguages.THAI_16,
        Infrastructure.Devices.Printer.Base.PrinterLanguages.THAI_17,
        Infrastructure.Devices.Printer.Base.PrinterLanguages.THAI_18,
        Infrastructure.Devices.Printer.Base.PrinterLanguages.TCVN_3,
        Infrastructure.Devices.Printer.Base.PrinterLanguages.HZ_GB_2312,
        Infrastructure.Devices.Printer.Base.PrinterLanguages.GOST,
        Infrastructure.Devices.Printer.Base.PrinterLanguages.JIS,
        Infrastructure.Devices.Printer.Base.PrinterLanguages.JIS_SHIFTED
    };


    /// <summary>
    /// One listener object is registered for all four event kinds, but only status updates and
    /// output-complete events raise StatusChanged, so only those reach ListenerOnStatusChanged.
    /// </summary>
    public UposPrinter(Context context, PrinterModels printerModel, PrinterLanguages printerLanguage)
    {
        this.context = context;
        this.printerModel = printerModel;
        this.printerLanguage = printerLanguage;

        // escapeCharacters starts as null, and string concatenation treats null as empty, so the
        // result is exactly ESC then '|'.
        escapeCharacters += ((char)27);
        escapeCharacters += ((char)124);

        printer = new MyPOSPrinter(context);

        var listener = new SeltetecPosPrinterListener();
        listener.StatusChanged += ListenerOnStatusChanged;
        printer.AddErrorListener(listener);
        printer.AddStatusUpdateListener(listener);
        printer.AddOutputCompleteListener(listener);
        printer.AddDirectIOListener(listener);
    }


    /// <summary>
    /// The three checks are independent ifs; each deciding status settles the pending job, and a
    /// null printTcs (before the first PrintReceipt) is skipped by the null-conditional calls.
    /// </summary>
    private void ListenerOnStatusChanged(object sender, StatusChangedEventArgs e)
    {
        if (e.Status == PrinterStatus.SnbxStatusDeviceOff)
        {
            try
            {
                // If Close throws, the TrySetResult below it is skipped too, and a waiting
                // PrintReceipt ends only at its 10-second timeout.
                printer.Close();
                printTcs?.TrySetResult(false);
            }
            catch
            {
                // Deliberately ignored; there is nothing can be do if printer is slept
            }

        }

        // Raised for every output-complete event, so this is the path by which a receipt counts as
        // printed.
        if (e.Status == PrinterStatus.SnbxStatusMediaComplete)
        {
            printTcs?.TrySetResult(true);
        }

        // Paper empty and no-recovery fail the job; cover open, near-end and the other mapped
        // statuses leave it pending.
        if (e.Status is PrinterStatus.SnbxStatusMediaEmpty or PrinterStatus.SnbxStatusNoRecovery)
        {
            printTcs?.TrySetResult(false);
        }
    }

    /// <summary>
    /// The blocking vendor calls run on the thread pool; the setup steps run only when the device
    /// isn't already claimed. Any exception returns false and leaves any steps already done as they
    /// are, for example claimed but not enabled.
    /// </summary>
    private async Task<bool> ClaimPrinter()
    {
        var claimedSuccess = true;
        await Task.Run(() =>
        {
            try
            {
                if (!printer.Claimed)
                {
                    // Waits up to 5000 for the claim; a device that was not opened by Connect
                    // causes an exception here and a false result.
                    printer.Claim(5000);
                    printer.DeviceEnabled = true;
                    // Applies the number from GetPrinterLanguage, so a language change takes
                    // effect only on the next claim.
                    printer.CharacterSet = GetPrinterLanguage();
                    // With async mode, print calls return before the output finishes, which is why
                    // PrintReceipt waits for the output-complete event through printTcs.
                    printer.AsyncMode = true;
                }

            }
            catch (Exception)
            {
                claimedSuccess = false;
            }
        });

        return claimedSuccess;
    }

    /// <summary>
    /// Releases only a claimed device; all errors are swallowed, so callers cannot tell whether
    /// release succeeded.
    /// </summary>
    private async Task ReleasePrinter()
    {
        await Task.Run(() =>
        {
            try
            {
                if (printer.Claimed)
                {
                    printer.Release();
                }
            }
            catch (Exception)
            {
                //ignored
            }
        });
    }

    /// <summary>
    /// Treats a nonzero CharacterSet read as connected; any exception from the read counts as not
    /// connected.
    /// </summary>
    public override Task<bool> IsConnected()
    {
        if (printer == null)
        {
            return Task.FromResult(false);
        }
        var result = false;
        try
        {
            result = printer.CharacterSet != 0;
        }
        catch
        {
            // ignored
        }

        return Task.FromResult(result);
    }

    /// <summary>
    /// Rewrites the config entry on every call so the current model and connectionString take
    /// effect, then opens the device on the thread pool. Open failures propagate to the caller.
    /// </summary>
    public async override Task<bool> Connect(string connectionString, string deviceUuid = "")
    {
        
        var fileAccess = new BXLConfigLoader(context);

        try
        {
            fileAccess.OpenFile();
        }
        catch
        {
            //First Time need create a profile 
            fileAccess.NewFile();
        }
        // The entry is removed before AddEntry so the file never holds two entries with the same
        // logical name.
        var existingEntry = fileAccess.Entries.FirstOrDefault(x => x.LogicalName == deviceName);
        if (existingEntry != null)
        {
            fileAccess.RemoveEntry(deviceName);
        }

        // The arguments are logical name, category 2, model string, 0 and the connection string;
        // an unmapped model adds an empty model string.
        fileAccess.AddEntry(deviceName, PosPrinterCategory, GetPrinterModel(), 0,
            connectionString);
        fileAccess.SaveFile();

        await Task.Run(() =>
        {
            try
            {
                printer.Open(deviceName);
            }
            catch (Exception)
            {
                // Close runs before the rethrow so a half-opened device is not left behind; the
                // exception then leaves Connect through the awaited Task.Run.
                printer.Close();
                throw;
            }
        });
        // A successful Open can still yield false if reading CharacterSet fails or returns 0.
        return await IsConnected();
    }

    /// <summary>
    /// Gives the model string written into the config entry; any printerModel not listed yields an
    /// empty string.
    /// </summary>
    private string GetPrinterModel()
    {
        switch (printerModel)
        {
            case Infrastructure.Devices.Printer.Base.PrinterModels.SPP_R200II:
                return "SPP-R200II";
            case Infrastructure.Devices.Printer.Base.PrinterModels.SPP_R200III:
                return "SPP-R200III";
            case Infrastructure.Devices.Printer.Base.PrinterModels.SPP_R210:
                return "SPP-R210";
            case Infrastructure.Devices.Printer.Base.PrinterModels.SPP_R215:
                return "SPP-R215";
            case Infrastructure.Devices.Printer.Base.PrinterModels.SPP_R220:
                return "SPP-R220";
            case Infrastructure.Devices.Printer.Base.PrinterModels.SPP_C200:
                return "SPP-C200";
            case Infrastructure.Devices.Printer.Base.PrinterModels.SPP_C300:
                return "SPP-C300";
            case Infrastructure.Devices.Printer.Base.PrinterModels.SPP_R300:
                return "SPP-R300";
            case Infrastructure.Devices.Printer.Base.PrinterModels.SPP_R310:
                return "SPP-R310";
            case Infrastructure.Devices.Printer.Base.PrinterModels.SPP_R400:
                return "SPP-R400";
            case Infrastructure.Devices.Printer.Base.PrinterModels.SPP_R410:
                return "SPP-R410";
            case Infrastructure.Devices.Printer.Base.PrinterModels.SPP_R418:
                return "SPP-R418";
        }

        return string.Empty;
    }

    /// <summary>
    /// Gives the number assigned to CharacterSet in ClaimPrinter; any language not listed falls
    /// back to 437, the same as US.
    /// </summary>
    private int GetPrinterLanguage()
    {
        switch (printerLanguage)
        {
            case Infrastructure.Devices.Printer.Base.PrinterLanguages.US:
                return 437;
            case Infrastructure.Devices.Printer.Base.PrinterLanguages.ARABIC:
                return 737;
            case Infrastructure.Devices.Printer.Base.PrinterLanguages.BALTIC:
                return 775;
            case Infrastructure.Devices.Printer.Base.PrinterLanguages.EUROPE:
                return 850;
            case Infrastructure.Devices.Printer.Base.PrinterLanguages.CENTRAL_EUROPE:
                return 852;
            case Infrastructure.Devices.Printer.Base.PrinterLanguages.CYRILLIC:
                return 855;
            case Infrastructure.Devices.Printer.Base.PrinterLanguages.TURKISH:
                return 857;
            case Infrastructure.Devices.Printer.Base.PrinterLanguages.HEBREW:
                return 858;
            case Infrastructure.Devices.Printer.Base.PrinterLanguages.RUSSIA:
                return 860;
            case Infrastructure.Devices.Printer.Base.PrinterLanguages.GREEK:
                return 862;
            case Infrastructure.Devices.Printer.Base.PrinterLanguages.THAI:
                return 863;
            case Infrastructure.Devices.Printer.Base.PrinterLanguages.DEN1:
                return 864;
            case Infrastructure.Devices.Printer.Base.PrinterLanguages.JP_HW:
                return 865;
            case Infrastructure.Devices.Printer.Base.PrinterLanguages.KOREA:
                return 866;
            case Infrastructure.Devices.Printer.Base.PrinterLanguages.MAC_CE:
                return 928;
            case Infrastructure.Devices.Printer.Base.PrinterLanguages.WINDOWS_3_0_L1:
                return 1250;
            case Infrastructure.Devices.Printer.Base.PrinterLanguages.WINDOWS_1250:
                return 1251;
            case Infrastructure.Devices.Printer.Base.PrinterLanguages.WINDOWS_1251:
                return 1252;
            case Infrastructure.Devices.Printer.Base.PrinterLanguages.WINDOWS_1252:
                return 1253;
            case Infrastructure.Devices.Printer.Base.PrinterLanguages.WINDOWS_1253:
                return 1254;
            case Infrastructure.Devices.Printer.Base.PrinterLanguages.WINDOWS_1254:
                return 1255;
            case Infrastructure.Devices.Printer.Base.PrinterLanguages.WINDOWS_1255:
                return 1256;
            case Infrastructure.Devices.Printer.Base.PrinterLanguages.WINDOWS_1256:
                return 1257;
            case Infrastructure.Devices.Printer.Base.PrinterLanguages.WINDOWS_1257:
                return 1258;
            case Infrastructure.Devices.Printer.Base.PrinterLanguages.KZ1048:
                return 7065;
            case Infrastructure.Devices.Printer.Base.PrinterLanguages.AZ:
                return 7565;
            case Infrastructure.Devices.Printer.Base.PrinterLanguages.W21:
                return 7572;
            case Infrastructure.Devices.Printer.Base.PrinterLanguages.THAI_42:
                return 8411;
            case Infrastructure.Devices.Printer.Base.PrinterLanguages.THAI_11:
                return 8414;
            case Infrastructure.Devices.Printer.Base.PrinterLanguages.THAI_13:
                return 8416;
            case Infrastructure.Devices.Printer.Base.PrinterLanguages.THAI_16:
                return 8418;
            case Infrastructure.Devices.Printer.Base.PrinterLanguages.THAI_17:
                return 8442;
            case Infrastructure.Devices.Printer.Base.PrinterLanguages.THAI_18:
                return 5601;
            case Infrastructure.Devices.Printer.Base.PrinterLanguages.TCVN_3:
                return 6605;
            case Infrastructure.Devices.Printer.Base.PrinterLanguages.HZ_GB_2312:
                return 2312;
            case Infrastructure.Devices.Printer.Base.PrinterLanguages.GOST:
                return 8374;
            case Infrastructure.Devices.Printer.Base.PrinterLanguages.JIS:
                return 3031;
            case Infrastructure.Devices.Printer.Base.PrinterLanguages.JIS_SHIFTED:
                return 3032;

        }

        return 437; //US
    }

    /// <summary>
    /// Opens the device before disabling, releasing and closing it; errors are ignored, so a
    /// device that is open already is closed too, and true is always returned.
    /// </summary>
    public async override Task<bool> Disconnect()
    {
        await Task.Run(() =>
        {
            try
            {
                printer.Open(deviceName);
            }
            catch (Exception)
            {
                //ignore;
            }
            try
            {
                // Disable, release and close share one try, so a failure at any step skips the
                // steps after it.
                printer.DeviceEnabled = false;
                if (printer.Claimed)
                {
                    printer.Release();
                }

                printer.Close();
            }
            catch (Exception)
            {
                //ignore;
            }
        });

        return true;
    }


    /// <summary>
    /// Order matters: claim, fresh printTcs, transaction start, base rendering, transaction end,
    /// then wait for the device's result. The return value is true only when the base rendering
    /// succeeded and the device reported completion within the wait.
    /// </summary>
    public async override Task<bool> PrintReceipt(List<PrintLine> receipt, bool allowDisconnect = true, PrinterConfig config = null)
    {
        if (!printer.Claimed)
        {
            // A failed claim returns false before any output, so printTcs and the transaction are
            // not touched.
            var claimed = await ClaimPrinter();
            if (!claimed)
            {
                return false;
            }
        }

        // Created before any output is sent so that an event raised by this job settles this
        // source and not one from an earlier job.
        printTcs = new TaskCompletionSource<bool>();


        printer.TransactionPrint(ReceiptStation, TransactionStart);

        var success  = await base.PrintReceipt(receipt, allowDisconnect, config);

        printer.TransactionPrint(ReceiptStation, TransactionEnd);

        var printSuccess = false;

        try
        {
            // Waits with TimeoutAfter(10000); any exception from the wait leaves printSuccess
            // false.
            printSuccess = await printTcs.Task.TimeoutAfter(10000);
        }
        catch
        {
            // ignored
        }

        // Release runs after every job, including failed or timed-out ones, so the next
        // PrintReceipt claims again and reapplies the character set and async mode.
        await ReleasePrinter();
        
        return success && printSuccess;

    }

    /// <summary>
    /// Builds one line: a size code, then a font code, then the text and a newline, sent in one
    /// PrintNormal call. For example, FontSize.Big with FontType.FontA and "Total" sends ESC '|'
    /// 'N', ESC '|' 'b' 'C', then "Total" and a newline. Any size other than Big takes the "bM"
    /// branch, and any font other than FontA takes the "!bC" branch.
    /// </summary>
    public async override Task<bool> Print(PrinterConfig printerConfig, string text, FontType fontType, FontSize fontSize)
    {
        // Runs on the thread pool; true is returned whenever PrintNormal doesn't throw, and an
        // exception from it surfaces through the await.
        await Task.Run(() =>
                                {
            var printText = string.Empty;

            if (fontSize == FontSize.Big)
            {
                printText += escapeCharacters + 'N';
            }
            else
            {
                printText += escapeCharacters + "bM";
            }

            if (fontType == FontType.FontA)
            {
                printText += escapeCharacters + 'b' + 'C';
            }
            else
            {
                printText += escapeCharacters + '!' + 'b' + 'C';
            }

            printText += text;

            printer.PrintNormal(ReceiptStation, printText + Environment.NewLine);

        });
        return true;
    }

    public override Task<bool> Print(string text)
    {
        return Task.FromResult(true);
    }

    /// <summary>
    /// A base64 string that decodes to a null bitmap prints nothing and still reports success.
    /// </summary>
    public override Task<bool> PrintBitmap(string base64Image)
    {
        var bitmap = PrinterUtils.ConvertBase64ToBitmap(base64Image);
        if (bitmap == null)
        {
            return Task.FromResult(true);
        }
        return PrintBitmap(bitmap);
    }

    /// <summary>
    /// The call dispatches to MyPOSPrinter.PrintBitmap, which encodes the image itself and ignores
    /// the station value. The width is capped at the receipt line width: a 640-pixel bitmap on a
    /// 576-dot line prints at 576, while a 300-pixel one stays at 300.
    /// </summary>
    public Task<bool> PrintBitmap(Bitmap bitmap)
    {
        // These four bytes are packed into the int station argument by BitConverter, which follows
        // the platform's byte order.
        var printerData = new byte[] { 0x02, 0x50, 0x01, 0x00 };
        printer.PrintBitmap(BitConverter.ToInt32(printerData, 0),
            bitmap, bitmap.Width <= printer.RecLineWidth ? bitmap.Width : printer.RecLineWidth, BitmapAlignCenter);
        return Task.FromResult(true);
    }


    public override Task<bool> LoadImageToPrinter(string base64Image, int width, int level, int keyCode)
    {
        return Task.FromResult(true);
    }

    /// <summary>
    /// The barcode is drawn by ZXing with a fixed height of 50, the full receipt line width and no
    /// margin. PureBarcode false lets ZXing add the encoded text under one-dimensional codes. The
    /// bitmap is then printed centred through PrintBitmap.
    /// </summary>
    public async override Task<bool> PrintBarCode(string data, BarcodeSystem barcodeSystem,
        int width = 600, int height = 50, int characterPosition = 0)
    {
        var maxWidth = printer.RecLineWidth;
        var writer = new BarcodeWriter
        {
            Format = GetBarcodeFormat(barcodeSystem),
            Options = new ZXing.Common.EncodingOptions
            {
                Height = 50,
                Width = maxWidth,
                PureBarcode = false,
                Margin = 0
            }
        };

        var bitmap = writer.Write(data);
        return await PrintBitmap(bitmap);
    }

    /// <summary>
    /// Two separate PrintNormal calls, each feeding one newline.
    /// </summary>
    public override Task<bool> PrintLineFeed()
    {
        printer.PrintNormal(ReceiptStation, Environment.NewLine);
        printer.PrintNormal(ReceiptStation, Environment.NewLine);
        return Task.FromResult(true);
    }

    /// <summary>
    /// I25 maps to ZXing's ITF format; any system not listed falls back to CODE_128.
    /// </summary>
    private ZXing.BarcodeFormat GetBarcodeFormat(BarcodeSystem system)
    {
        switch (system)
        {
            case BarcodeSystem.Code93:
                return ZXing.BarcodeFormat.CODE_93;
            case BarcodeSystem.Codabar:
                return ZXing.BarcodeFormat.CODABAR;
            case BarcodeSystem.Code128:
                return ZXing.BarcodeFormat.CODE_128;
            case BarcodeSystem.Code39:
                return ZXing.BarcodeFormat.CODE_39;
            case BarcodeSystem.EAN13:
                return ZXing.BarcodeFormat.EAN_13;
            case BarcodeSystem.EAN8:
                return ZXing.BarcodeFormat.EAN_8;
            case BarcodeSystem.I25:
                return ZXing.BarcodeFormat.ITF;
            case BarcodeSystem.PDF417:
                return ZXing.BarcodeFormat.PDF_417;
            case BarcodeSystem.UPCA:
                return ZXing.BarcodeFormat.UPC_A;
            case BarcodeSystem.UPCE:
                return ZXing.BarcodeFormat.UPC_E;
            default:
                return ZXing.BarcodeFormat.CODE_128;
        }
    }

    /// <summary>
    /// Also accepts the symbologies GetBarcodeFormat maps that the base class does not list.
    /// </summary>
    protected override bool ValidateBarcodeType(BarcodeSystem bcType)
    {
        switch (bcType)
        {
            case BarcodeSystem.Code93:
            case BarcodeSystem.Codabar:
            case BarcodeSystem.I25:
            case BarcodeSystem.PDF417:
                return true;
            default:
                return base.ValidateBarcodeType(bcType);
        }
    }

    /// <summary>
    /// Derives from Java.Lang.Object so it can be registered with the Java-side listener methods;
    /// it only translates events into StatusChanged and holds no state of its own.
    /// </summary>
    public class SeltetecPosPrinterListener : Java.Lang.Object, IErrorListener, IStatusUpdateListener, IOutputCompleteListener, IDirectIOListener
    {
        public event EventHandler<StatusChangedEventArgs> StatusChanged;

        public void ErrorOccurred(ErrorEvent errorEvent)
        {
        }

        /// <summary>
        /// Maps the numeric status codes listed to PrinterStatus values; any code not listed raises
        /// nothing.
        /// </summary>
        public void StatusUpdateOccurred(StatusUpdateEvent statusUpdateEvent)
        {
            switch (statusUpdateEvent.Status)
            {
                case 2001:
                    StatusChanged?.Invoke(this, new StatusChangedEventArgs { Status = PrinterStatus.SnbxStatusCoverOpen });
                    break;
                case 2004:
                    StatusChanged?.Invoke(this, new StatusChangedEventArgs { Status = PrinterStatus.SnbxStatusDeviceOff });
                    break;
                case 11:
                    StatusChanged?.Invoke(this, new StatusChangedEventArgs { Status = PrinterStatus.SnbxStatusMediaEmpty });
                    break;
                case 12:
                    StatusChanged?.Invoke(this, new StatusChangedEventArgs { Status = PrinterStatus.SnbxStatusMediaNear });
                    break;
                case 24:
                    StatusChanged?.Invoke(this, new StatusChangedEventArgs { Status = PrinterStatus.SnbxStatusNoRecovery });
                    break;
                case 25:
                    StatusChanged?.Invoke(this, new StatusChangedEventArgs { Status = PrinterStatus.SnbxStatusSlipFall });
                    break;
                case 26:
                    StatusChanged?.Invoke(this, new StatusChangedEventArgs { Status = PrinterStatus.SnbxStatusMediaState });
                    break;
            }
        }

        /// <summary>
        /// Every output-complete event is reported as SnbxStatusMediaComplete, which
        /// ListenerOnStatusChanged treats as a successful print.
        /// </summary>
        public void OutputCompleteOccurred(OutputCompleteEvent outputCompleteEvent)
        {
            StatusChanged?.Invoke(this, new StatusChangedEventArgs { Status = PrinterStatus.SnbxStatusMediaComplete });
        }

        public void DirectIOOccurred(DirectIOEvent directIoEvent)
        {
        }
    }

}
